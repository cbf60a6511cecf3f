/*
 * Builds one diagnosis row: a remove button and a navy description label, laid out by the designer
 * half.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using Mibemex.Business.Audit_Prep;

namespace Cydario.Audit_Prep
{
    public partial class ctrlAuditPrepDiagnosis : UserControl
    {
        #region Constructor
        /// <summary>
        /// Creates a new ctrlAuditPrepDiagnosis
        /// </summary>
        public ctrlAuditPrepDiagnosis()
        {
            // Creates the label that Description writes and Text reads, so it must run before
            // either is used.
            InitializeComponent();
        }

        public int ProcedureOrdinal { get; set; }
        #endregion
    }
}
