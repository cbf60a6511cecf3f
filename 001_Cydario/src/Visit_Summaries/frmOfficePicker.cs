using Mibemex.DataAccess.Office.Office;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cydario.Visit_Summaries
{
    /// <summary>
    /// Lets the user pick the offices that the selected visits are sent to.
    /// </summary>
    public class frmOfficePicker : Form
    {
        public event EventHandler onUnlock;

        /// <summary>
        /// The offices picked, when the dialog returns OK.
        /// </summary>
        public IEnumerable<clsOfficesData> Offices { get; private set; }

        public frmOfficePicker(Form owner, clsOfficesData currentOffice, object option, bool option1, bool option2)
        {
            throw new NotImplementedException("Visit Summaries");
        }
    }
}
