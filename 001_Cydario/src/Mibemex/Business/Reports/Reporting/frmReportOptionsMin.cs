using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Reports.Reporting
{
    /// <summary>
    /// Output options for a report (the Encounter Detail Report) and its generation.
    /// </summary>
    public partial class frmReportOptionsMin : Form
    {
        public event EventHandler onUnlock;

        /// <summary>
        /// The report of one visit's audit data.
        /// </summary>
        public frmReportOptionsMin(AuditedXMLData reportData, string title, iReportable owner, OfficeServer.efOffice entity, bool isPreview)
        {
            throw new NotImplementedException("Reports");
        }

        /// <summary>
        /// The report of the visits in a grid.
        /// </summary>
        public frmReportOptionsMin(DataGridView grid, string title, OfficeServer.efOffice entity, iReportable owner)
        {
            ShowGridReports(grid, title);
        }

        /// <summary>
        /// Generates the stored report of a saved visit's audit data.
        /// </summary>
        public static void generateReport(AuditedXMLData reportData)
        {
            throw new NotImplementedException("Reports");
        }
    }
}
