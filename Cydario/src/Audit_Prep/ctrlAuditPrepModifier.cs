/*
 * Builds one modifier row holding a remove button and a description label.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using Mibemex.Business.Audit_Prep;

namespace Cydario.Audit_Prep
{
    public partial class ctrlAuditPrepModifier : UserControl
    {
        #region Constructor
        /// <summary>
        /// Creates a new ctrlAuditPrepModifier
        /// </summary>
        public ctrlAuditPrepModifier()
        {
            // Creates the label that Description writes, so it must run first.
            InitializeComponent();
        }

        #endregion
    }
}
