/*
 * Lets code read and write a ReportOptions row through one set of members, whichever entity backs
 * it: its IDs and name, the owning user and office, the visit summary XML text, a run of bool
 * switches, string filter settings and the ADUserSID bytes.
 */
namespace Mibemex.DataAccess.Office
{
    /// <summary>Columns of a ReportOptions row, shared by the server and SQLite entities.</summary>
    public interface iReportOptions
    {
        string ReportOptionsID { get; set; }
        string UserID { get; set; }
        string OfficeID { get; set; }
        string VisitSummaryXML { get; set; }
        /// <summary>
        /// Every bool here is a plain flag with no null state, while the string members may hold
        /// null.
        /// </summary>
        bool HistoryLevel { get; set; }
        bool ExamLevel { get; set; }
        bool DecisionLevel { get; set; }
        bool Notes { get; set; }
        bool ProviderMod { get; set; }
        bool ReviewerMod { get; set; }
        bool ReviewerDx { get; set; }
        bool ProviderDx { get; set; }
        bool ProviderProcedure { get; set; }
        bool ReviewerProcedure { get; set; }
        bool ProviderProcedureModifiers { get; set; }
        bool ReviewerProcedureModifiers { get; set; }
        string ReportOptionsName { get; set; }
        string Status { get; set; }
        string Variance { get; set; }
        string BilledEM { get; set; }
        string Attending { get; set; }
        string Requesting { get; set; }
        string Specialty { get; set; }
        string Service { get; set; }
        string SubService { get; set; }
        string NoteMacro { get; set; }
        string Reviewer { get; set; }
        byte[] ADUserSID { get; set; }
    }
}
