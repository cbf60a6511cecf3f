/*
 * Holds the stored outcome of a visit, one row per visit keyed by VisitID, with its levels, codes,
 * times, accuracy counts and chosen fee schedule.
 */
namespace OfficeServer
{
    public class VisitFinal
    {
        public string VisitID { get; set; }
        /// <summary>
        /// A null level means no level is stored; the class sets no default.
        /// </summary>
        public int? HistoryLevel { get; set; }
        public int? ExamLevel { get; set; }
        public int? DecisionLevel { get; set; }
        public int ExamTypeID { get; set; }
        public string ProviderCode { get; set; }
        public string UserCode { get; set; }
        public string Variance { get; set; }
        public bool? isNeonatalTransport { get; set; }
        /// <summary>
        /// PsychTime, ProlongedTime and FaceToFaceTime can be null, while CounselingTime and the
        /// staff times are plain integers and always hold a value.
        /// </summary>
        public int? PsychTime { get; set; }
        public int? ProlongedTime { get; set; }
        public bool DC { get; set; }
        /// <summary>
        /// Foreign key to FeeSchedules, loaded into the FeeSchedules navigation; many visits may
        /// point at the same schedule.
        /// </summary>
        public string FeeScheduleID { get; set; }
        public int DecisionTypeID { get; set; }
        public int HistoryTypeID { get; set; }
        public bool PreferTime { get; set; }
        public bool MDMRequired { get; set; }
        public bool MultipleHPI { get; set; }
        public bool TimeBased { get; set; }
        public int? FaceToFaceTime { get; set; }
        public int CounselingTime { get; set; }
        public int ClinicalStaffTime { get; set; }
        public int ProlongedClinicalStaffTime { get; set; }
        public int ProcedureAccurate { get; set; }
        public int ProcedureTotal { get; set; }
        public int DiagnosisAccurate { get; set; }
        public int DiagnosisTotal { get; set; }
        public virtual FeeSchedules FeeSchedules { get; set; }
    }
}
