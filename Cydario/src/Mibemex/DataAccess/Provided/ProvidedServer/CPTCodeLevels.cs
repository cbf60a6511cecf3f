/*
 * Holds the levels tied to an E/M code for one service type from a begin date, keyed by all three.
 * The levels and minutes are nullable and may be absent.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class CPTCodeLevels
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
