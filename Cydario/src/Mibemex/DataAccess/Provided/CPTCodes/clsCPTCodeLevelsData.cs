using System;

namespace Mibemex.DataAccess.Provided.CPTCodes
{
    /// <summary>
    /// What an E/M code of a service type asks for over a period: history, exam and decision
    /// levels (1 to 4; none when not asked for) and minutes.
    /// </summary>
    public class clsCPTCodeLevelsData
    {
        public string Code { get; set; }
        public int ServiceTypeID { get; set; }
        public int? HistoryLevel { get; set; }
        public int? ExamLevel { get; set; }
        public int? DecisionLevel { get; set; }
        public int? Minutes { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
