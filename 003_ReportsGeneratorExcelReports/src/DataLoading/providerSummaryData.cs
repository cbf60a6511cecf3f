using System.Collections.Generic;
using ReportsGenerator.DataLoading.OfficeInformation;

namespace ReportsGenerator.DataLoading
{
    public class providerSummaryData
    {
        public reportDataClass reportData = new reportDataClass();
        // Column titles of the visit rows; each visit row holds one value per column, in this order.
        public List<string> headerColumns = new List<string>();
        public officeInformationData officeData = new officeInformationData();
        public string summaryComments;

        public class reportDataClass
        {
            public string title;
            public bool? calculationTypeIsEM, byOffice, displayWorkRVUTotals, displayPoints;
            public bool ExcludeProcedureOnly;
            public int totalVisits, totalAccuratelyCoded, totalUnderCoded, totalOverCoded, totalWrongCategory;
            public int totalDiagnosisAccuracy, totalDiagnosisCorrect, totalDiagnosisIncorrect;
            public int totalProcedureAccuracy, totalProceduresCorrect, totalProceduresIncorrect;
            public decimal providerRVUTotal, userRVUTotal;
            public int totalPointsAchieved, totalPointsPossible;
            // Percents are 0-100.
            public double percentAccuratelyCoded, percentUnderCoded, percentOverCoded, percentWrongCategory;
            public double percentDiagnosisCorrect, percentDiagnosisIncorrect;
            public double percentProceduresCorrect, percentProceduresIncorrect, percentPointsAchieved;
        }

        public class providerTotalsClass
        {
            public string ProviderDisplayName;
            public List<object[]> visitList = new List<object[]>();
            public int totalVisits, totalAccuratelyCoded, totalUnderCoded, totalOverCoded, totalWrongCategory;
            public int totalDiagnoses, totalDiagnosesCorrect, totalDiagnosesIncorrect;
            public int totalProcedures, totalProceduresCorrect, totalProceduresIncorrect;
            public decimal providerRVUs, userRVUs;
            public int totalPoints, totalPossiblePoints;
            // Percents are 0-100.
            public double percentAccuratelyCoded, percentUnderCoded, percentOverCoded, percentWrongCategory;
            public double percentDiagnosesCorrect, percentDiagnosesIncorrect;
            public double percentProceduresCorrect, percentProceduresIncorrect, percentTotalPoints;
        }
    }
}
