/*
 * Holds a visit's outcome in memory and raises PropertyChanged for the fields a screen binds to.
 * Only the properties with backing fields raise the event: the fee schedule and its ID, the type
 * IDs, the codes, PreferTime, MDMRequired and the three levels. Variance, HistoryTypeID, the
 * flags, the times and the accuracy counts are plain auto-properties and change silently. Each
 * notifying setter fires only when the value actually changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.DataAccess.Office.VisitFinal
{
    /// <summary>
    /// The outcome of a visit: the levels and codes found, the billed and the reviewer's code, the
    /// fee schedule, the decision and history types, the times (-1 when blank) and the accuracy
    /// counts. Changes are reported with the property's name ("UserCode" as "ReviewerCode").
    /// </summary>
    public class clsVisitFinalData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing field for FeeSchedule. It is kept alongside strFeeScheduleID, which the
        /// FeeSchedule setter overwrites.
        /// </summary>
        private clsFeeScheduleWithoutXMLData objFeeSchedule;
        private string strFeeScheduleID;
        /// <summary>
        /// Starts at -1 rather than 0 so an unset decision type differs from any stored ID.
        /// </summary>
        private int intDecisionTypeID = -1;
        private string strUserCode;
        private string strProviderCode;
        private bool blnPreferTime;
        private bool blnMDMRequired;
        private int? intHistoryLevel;
        private int? intExamLevel;
        private int? intDecisionLevel;

        public string VisitID { get; set; }

        public clsFeeScheduleWithoutXMLData FeeSchedule
        {
            get { return objFeeSchedule; }
            set
            {
                // Compared with !=, so reassigning an equal value raises no event.
                if (objFeeSchedule != value)
                {
                    objFeeSchedule = value;
                    // Sets the ID field directly, so FeeScheduleID changes without raising its own
                    // event; a null schedule clears the ID. Setting FeeScheduleID alone leaves
                    // FeeSchedule as it was.
                    strFeeScheduleID = value?.FeeScheduleID;
                    OnPropertyChanged();
                }
            }
        }

        public string FeeScheduleID
        {
            get { return strFeeScheduleID; }
            set { if (strFeeScheduleID != value) { strFeeScheduleID = value; OnPropertyChanged(); } }
        }

        public int DecisionTypeID
        {
            get { return intDecisionTypeID; }
            set { if (intDecisionTypeID != value) { intDecisionTypeID = value; OnPropertyChanged(); } }
        }

        public string UserCode
        {
            get { return strUserCode; }
            // Listeners subscribe to "ReviewerCode", the name the event uses for this property.
            set { if (strUserCode != value) { strUserCode = value; OnPropertyChanged("ReviewerCode"); } }
        }

        public string ProviderCode
        {
            get { return strProviderCode; }
            set { if (strProviderCode != value) { strProviderCode = value; OnPropertyChanged(); } }
        }

        public bool PreferTime
        {
            get { return blnPreferTime; }
            set { if (blnPreferTime != value) { blnPreferTime = value; OnPropertyChanged(); } }
        }

        public bool MDMRequired
        {
            get { return blnMDMRequired; }
            set { if (blnMDMRequired != value) { blnMDMRequired = value; OnPropertyChanged(); } }
        }

        public int? HistoryLevel
        {
            get { return intHistoryLevel; }
            set { if (intHistoryLevel != value) { intHistoryLevel = value; OnPropertyChanged(); } }
        }

        public int? ExamLevel
        {
            get { return intExamLevel; }
            set { if (intExamLevel != value) { intExamLevel = value; OnPropertyChanged(); } }
        }

        public int? DecisionLevel
        {
            get { return intDecisionLevel; }
            set { if (intDecisionLevel != value) { intDecisionLevel = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// Variance and HistoryTypeID raise no change event.
        /// </summary>
        public string Variance { get; set; }
        public int HistoryTypeID { get; set; }
        /// <summary>
        /// Starts at -1, like intDecisionTypeID, so an unset exam type differs from any stored ID.
        /// </summary>
        private int intExamTypeID = -1;
        public int ExamTypeID
        {
            get { return intExamTypeID; }
            set { if (intExamTypeID != value) { intExamTypeID = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// From here on, no property raises PropertyChanged.
        /// </summary>
        public bool MultipleHPI { get; set; }
        public bool DC { get; set; }
        public bool TimeBased { get; set; }
        // Null while no face-to-face time was entered (the End screen shows it blank).
        public int? FaceToFaceTime { get; set; }
        /// <summary>
        /// These times start at -1 and stay -1 until a value is assigned.
        /// </summary>
        public int PsychTime { get; set; } = -1;
        public int ProlongedTime { get; set; } = -1;
        public int CounselingTime { get; set; } = -1;
        public int ClinicalStaffTime { get; set; } = -1;
        public int ProlongedClinicalStaffTime { get; set; } = -1;
        public int ProcedureAccurate { get; set; }
        public int ProcedureTotal { get; set; }
        public int DiagnosisAccurate { get; set; }
        public int DiagnosisTotal { get; set; }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "ExamLevel" when
        /// called from the ExamLevel setter. Only UserCode passes a name of its own.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
