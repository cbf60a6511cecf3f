using Mibemex.DataAccess.Office.Office;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Visit_Summaries
{
    /// <summary>
    /// Lets the user pick the offices that the selected visits are sent to.
    /// </summary>
    public class frmOfficePicker : Form
    {
        private readonly CheckedListBox clbOffices;

        public event EventHandler onUnlock;

        /// <summary>
        /// The offices picked, when the dialog returns OK; null when none is ticked.
        /// </summary>
        public IEnumerable<clsOfficesData> Offices { get; private set; }

        /// <summary>
        /// Offers the given offices, or with none given the offices of the owner's user; with
        /// excludeCurrent the current office is left out; several may be picked.
        /// </summary>
        public frmOfficePicker(Form owner, clsOfficesData currentOffice, IEnumerable<clsOfficesData> offices, bool excludeCurrent, bool multiSelect)
        {
            Text = "Choose Office";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 300);

            if (offices == null)
                offices = ((iLockable)owner).SelectedUser.OfficeLookup.Values;
            clbOffices = new CheckedListBox { Location = new Point(12, 12), Size = new Size(296, 240), DisplayMember = "Name", CheckOnClick = true };
            clbOffices.Items.AddRange(offices.Where(o => !excludeCurrent || o.OfficeID != currentOffice?.OfficeID).OrderBy(o => o.Name).ToArray());

            Button bttnOK = new Button { Text = "OK", Location = new Point(142, 263), Size = new Size(80, 25) };
            bttnOK.Click += bttnOK_Click;
            Button bttnCancel = new Button { Text = "Cancel", Location = new Point(228, 263), Size = new Size(80, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { clbOffices, bttnOK, bttnCancel });
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;
        }

        /// <summary>OK closes with the ticked offices.</summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {
            Offices = clbOffices.CheckedItems.Count == 0 ? null : clbOffices.CheckedItems.Cast<clsOfficesData>().ToList();
            DialogResult = DialogResult.OK;
        }
    }
}
