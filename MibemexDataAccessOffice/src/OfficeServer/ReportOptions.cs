/*
 * Holds one saved report-options row of the office database, which clsReportOptions adds, reads,
 * updates and deletes, and which the SQLite office copy reuses through its own subclass.
 */
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class ReportOptions : iReportOptions
    {
        /// <summary>
        /// Key that clsReportOptions matches to get, update and delete; update and delete throw
        /// when no row has it.
        /// </summary>
        public string ReportOptionsID { get; set; }
        /// <summary>
        /// GetReportOptions lists only rows whose UserID and OfficeID both match the login and
        /// office.
        /// </summary>
        public string UserID { get; set; }
        public string OfficeID { get; set; }
        public string VisitSummaryXML { get; set; }
        public bool HistoryLevel { get; set; }
        public bool ExamLevel { get; set; }
        public bool DecisionLevel { get; set; }
        public bool Notes { get; set; }
        public bool ProviderMod { get; set; }
        public bool ReviewerMod { get; set; }
        public bool ReviewerDx { get; set; }
        public bool ProviderDx { get; set; }
        public bool ProviderProcedure { get; set; }
        public bool ReviewerProcedure { get; set; }
        public bool ProviderProcedureModifiers { get; set; }
        public bool ReviewerProcedureModifiers { get; set; }
        /// <summary>
        /// Text the side list box shows for each option, as updateControls makes it the
        /// DisplayMember.
        /// </summary>
        public string ReportOptionsName { get; set; }
        public string Status { get; set; }
        public string Variance { get; set; }
        public string BilledEM { get; set; }
        public string Attending { get; set; }
        public string Requesting { get; set; }
        public string Specialty { get; set; }
        public string Service { get; set; }
        public string SubService { get; set; }
        public string NoteMacro { get; set; }
        public string Reviewer { get; set; }
        public byte[] ADUserSID { get; set; }
    }
}
