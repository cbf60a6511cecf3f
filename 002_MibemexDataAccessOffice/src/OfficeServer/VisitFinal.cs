namespace OfficeServer
{
    public class VisitFinal
    {
        public string VisitID { get; set; }
        public int? HistoryLevel { get; set; }
        public int? ExamLevel { get; set; }
        public int? DecisionLevel { get; set; }
        public int ExamTypeID { get; set; }
        public string ProviderCode { get; set; }
        public string UserCode { get; set; }
        public string Variance { get; set; }
        public bool? isNeonatalTransport { get; set; }
        public int? PsychTime { get; set; }
        public int? ProlongedTime { get; set; }
        public bool DC { get; set; }
        public virtual FeeSchedules FeeSchedules { get; set; }
    }
}
