/*
 * Carries the data behind a provider summary report: report options and totals, the column titles
 * of the visit rows, provider totals grouped by office, and comment text. Loading code fills each
 * provider's counts; SetTotals then derives every percent and sums the providers into reportData.
 * SetTotals assigns rather than adds, so calling it again after counts change recomputes
 * everything from scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReportsGenerator.DataLoading.OfficeInformation;

namespace ReportsGenerator.DataLoading
{
    public class providerSummaryData
    {
        /// <summary>
        /// The title and option switches, plus the totals and percents SetTotals writes.
        /// </summary>
        public reportDataClass reportData = new reportDataClass();
        // Column titles of the visit rows; each visit row holds one value per column, in this order.
        public List<string> headerColumns = new List<string>();
        public officeInformationData officeData = new officeInformationData();
        public string summaryComments;

        /// <summary>
        /// Gives 0 when whole is 0 instead of dividing by zero, otherwise rounds to two decimals: 7
        /// of 9 gives 77.78.
        /// </summary>
        private static double Percent(int part, int whole) => whole == 0 ? 0 : Math.Round(100.0 * part / whole, 2);

        /// <summary>
        /// Sets each provider's percents (0-100) from their counts, and the report's totals and
        /// percents from all the offices' providers.
        /// </summary>
        public void SetTotals()
        {
            // Flattens every office's providers. An entry that is not a providerTotalsClass makes
            // Cast throw InvalidCastException. A provider with entries under two offices
            // contributes both.
            List<providerTotalsClass> all = officeData.dictOffices.Values.SelectMany(o => o.providerVisitList.Cast<providerTotalsClass>()).ToList();
            foreach (var p in all)
            {
                // The visit percents share totalVisits as denominator; the diagnosis, procedure
                // and point percents below use their own totals.
                p.percentAccuratelyCoded = Percent(p.totalAccuratelyCoded, p.totalVisits);
                p.percentUnderCoded = Percent(p.totalUnderCoded, p.totalVisits);
                p.percentOverCoded = Percent(p.totalOverCoded, p.totalVisits);
                p.percentWrongCategory = Percent(p.totalWrongCategory, p.totalVisits);
                p.percentDiagnosesCorrect = Percent(p.totalDiagnosesCorrect, p.totalDiagnoses);
                p.percentDiagnosesIncorrect = Percent(p.totalDiagnosesIncorrect, p.totalDiagnoses);
                p.percentProceduresCorrect = Percent(p.totalProceduresCorrect, p.totalProcedures);
                p.percentProceduresIncorrect = Percent(p.totalProceduresIncorrect, p.totalProcedures);
                // For example, 45 of 60 possible points gives 75.
                p.percentTotalPoints = Percent(p.totalPoints, p.totalPossiblePoints);
            }
            var r = reportData;
            // Report totals are sums over every provider of every office.
            r.totalVisits = all.Sum(p => p.totalVisits);
            r.totalAccuratelyCoded = all.Sum(p => p.totalAccuratelyCoded);
            r.totalUnderCoded = all.Sum(p => p.totalUnderCoded);
            r.totalOverCoded = all.Sum(p => p.totalOverCoded);
            r.totalWrongCategory = all.Sum(p => p.totalWrongCategory);
            // totalDiagnosisAccuracy and totalProcedureAccuracy hold the counts of diagnoses and
            // procedures, which are the denominators of the report's accuracy percents.
            r.totalDiagnosisAccuracy = all.Sum(p => p.totalDiagnoses);
            r.totalDiagnosisCorrect = all.Sum(p => p.totalDiagnosesCorrect);
            r.totalDiagnosisIncorrect = all.Sum(p => p.totalDiagnosesIncorrect);
            r.totalProcedureAccuracy = all.Sum(p => p.totalProcedures);
            r.totalProceduresCorrect = all.Sum(p => p.totalProceduresCorrect);
            r.totalProceduresIncorrect = all.Sum(p => p.totalProceduresIncorrect);
            // RVU totals are decimal sums and get no percent.
            r.providerRVUTotal = all.Sum(p => p.providerRVUs);
            r.userRVUTotal = all.Sum(p => p.userRVUs);
            r.totalPointsAchieved = all.Sum(p => p.totalPoints);
            r.totalPointsPossible = all.Sum(p => p.totalPossiblePoints);
            // Report percents come from the summed counts, not from averaging providers: 1
            // accurate of 1 visit and 0 of 3 give 25, not 50.
            r.percentAccuratelyCoded = Percent(r.totalAccuratelyCoded, r.totalVisits);
            r.percentUnderCoded = Percent(r.totalUnderCoded, r.totalVisits);
            r.percentOverCoded = Percent(r.totalOverCoded, r.totalVisits);
            r.percentWrongCategory = Percent(r.totalWrongCategory, r.totalVisits);
            r.percentDiagnosisCorrect = Percent(r.totalDiagnosisCorrect, r.totalDiagnosisAccuracy);
            r.percentDiagnosisIncorrect = Percent(r.totalDiagnosisIncorrect, r.totalDiagnosisAccuracy);
            r.percentProceduresCorrect = Percent(r.totalProceduresCorrect, r.totalProcedureAccuracy);
            r.percentProceduresIncorrect = Percent(r.totalProceduresIncorrect, r.totalProcedureAccuracy);
            r.percentPointsAchieved = Percent(r.totalPointsAchieved, r.totalPointsPossible);
        }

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

        /// <summary>
        /// One provider's entry in an office: visitList holds one object array per visit in
        /// headerColumns order; the counts come from loading and the percents from SetTotals.
        /// </summary>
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
