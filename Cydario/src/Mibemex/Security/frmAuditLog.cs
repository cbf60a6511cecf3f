/*
 * Shows audit trail rows for one or more offices in a read-only grid, for a date range the user
 * picks (default: the last 30 days). A list of visit IDs can narrow the rows further. The grid
 * loads once when the form is first shown and again on each Search. For iLockable, Lock brings a
 * gray panel over every control and raises onLock. Clicking that panel opens frmUnlock for
 * SelectedUser. OK removes the cover and raises onUnlock; Abort gives this form the Abort result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Mibemex.DataAccess.Office;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using OfficeServer;

namespace Mibemex.Security
{
    /// <summary>
    /// The audit log of an office, or of chosen visits of several offices, between two dates.
    /// It locks with its owner; Exit Mibemex in the unlock dialog closes it with Abort.
    /// </summary>
    public class frmAuditLog : Form, iLockable
    {
        private readonly List<clsOfficesData> offices;
        /// <summary>
        /// Null means no visit filter; otherwise only rows whose PrimaryIds text contains one of
        /// these IDs are shown.
        /// </summary>
        private readonly List<string> visitIDs;

        private readonly DateTimePicker dtpFrom = new DateTimePicker();
        private readonly DateTimePicker dtpTo = new DateTimePicker();
        private readonly Button bttnSearch = new Button();
        private readonly Button bttnClose = new Button();
        private readonly DataGridView grdAuditLog = new DataGridView();
        /// <summary>
        /// Cover panel that hides the form's contents while it is locked.
        /// </summary>
        private readonly Panel Redacted = new Panel();
        private bool _locked;

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        public iLoginUser SelectedUser { get; set; }

        /// <summary>
        /// A single office becomes a one-item list with no visit filter.
        /// </summary>
        public frmAuditLog(Form owner, iLoginUser user, clsOfficesData office)
            : this(owner, user, new List<clsOfficesData> { office }, null)
        {
        }

        public frmAuditLog(Form owner, iLoginUser user, List<clsOfficesData> offices, List<string> visitIDs)
        {
            SelectedUser = user;
            this.offices = offices;
            this.visitIDs = visitIDs;

            Text = "Audit Log";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(760, 480);

            Label lblFrom = new Label { Text = "From:", Location = new Point(12, 15), AutoSize = true };
            dtpFrom.Location = new Point(56, 12);
            dtpFrom.Width = 120;
            dtpFrom.Format = DateTimePickerFormat.Short;
            dtpFrom.Value = DateTime.Today.AddDays(-30);
            Label lblTo = new Label { Text = "To:", Location = new Point(190, 15), AutoSize = true };
            dtpTo.Location = new Point(220, 12);
            dtpTo.Width = 120;
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.Value = DateTime.Today;
            bttnSearch.Text = "Search";
            bttnSearch.Location = new Point(356, 10);
            bttnSearch.Click += bttnSearch_Click;

            grdAuditLog.Location = new Point(12, 44);
            grdAuditLog.Size = new Size(736, 390);
            grdAuditLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdAuditLog.ReadOnly = true;
            grdAuditLog.AllowUserToAddRows = false;
            grdAuditLog.AllowUserToDeleteRows = false;
            grdAuditLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            bttnClose.Text = "Close";
            bttnClose.Location = new Point(673, 444);
            bttnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bttnClose.DialogResult = DialogResult.Cancel;
            // Escape and Close both end the form with Cancel.
            CancelButton = bttnClose;

            Redacted.Dock = DockStyle.Fill;
            Redacted.BackColor = Color.Gray;
            Label lblUnlock = new Label
            {
                Text = "Click to Unlock",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White,
                Font = new Font(Font.FontFamily, 14, FontStyle.Bold)
            };
            lblUnlock.Click += Redacted_Click;
            Redacted.Controls.Add(lblUnlock);
            Redacted.Click += Redacted_Click;

            Controls.AddRange(new Control[] { Redacted, lblFrom, dtpFrom, lblTo, dtpTo, bttnSearch, grdAuditLog, bttnClose });
            // The cover starts behind every other control; the Locked setter moves it to the front
            // and back again.
            Redacted.SendToBack();
            // Loads the default range once, as soon as the form appears.
            Shown += bttnSearch_Click;
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                if (value)
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    Redacted.SendToBack();
                    Focus();
                    // Raised on every unlock, whether it comes from the unlock dialog or from an
                    // Unlock call.
                    onUnlock?.Invoke(this, new EventArgs());
                }
            }
        }

        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            onLock?.Invoke(this, e);
        }

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
        }

        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock unlock = new frmUnlock(SelectedUser))
            {
                DialogResult result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                {
                    // Sets this form's result to Abort, which ends a ShowDialog that is showing
                    // it.
                    DialogResult = DialogResult.Abort;
                }
            }
        }

        private void bttnSearch_Click(object sender, EventArgs e)
        {
            // The end is the start of the day after dtpTo, so the last day is included in full.
            // From 1 March to 31 March gives [1 March 00:00, 1 April 00:00).
            LoadAuditLog(dtpFrom.Value.Date, dtpTo.Value.Date.AddDays(1));
        }

        /// <summary>
        /// Lists the offices' audit rows written between from and to (local days; the rows are
        /// stamped in UTC), oldest first; with visit IDs, only the rows that name one of them.
        /// </summary>
        private void LoadAuditLog(DateTime from, DateTime to)
        {
            List<string> officeIDs = offices.Select(o => o.OfficeID).ToList();
            // ToUniversalTime treats these local-midnight values as local time, so they compare
            // with the stored timestamps.
            DateTime fromUtc = from.ToUniversalTime(), toUtc = to.ToUniversalTime();
            using (efOffice ef_Office = new clsOffice().GetEntity(true))
            {
                // Office, time range and order are applied in the query; ToList then brings the
                // rows into memory. After that, the visit filter and the projection run in memory,
                // because they use substring tests and XML parsing. Office lookup by ID always
                // succeeds, since the query kept only these offices' IDs. Record joins each leaf
                // element of PrimaryIds as "name value". For example, two leaves VisitID=7 and
                // LineNo=2 give "VisitID 7, LineNo 2". User is the first UserName element's value,
                // or null when the XML has none.
                grdAuditLog.DataSource = ef_Office.AuditTrails
                    .Where(o => officeIDs.Contains(o.OfficeID) && o.TimeStamp >= fromUtc && o.TimeStamp < toUtc)
                    .OrderBy(o => o.TimeStamp).ToList()
                    .Where(o => visitIDs == null || visitIDs.Any(v => (o.PrimaryIds ?? "").Contains(v)))
                    .Select(o => new
                    {
                        Time = DateTime.SpecifyKind(o.TimeStamp, DateTimeKind.Utc).ToLocalTime(),
                        Office = offices.First(x => x.OfficeID == o.OfficeID).Name,
                        User = o.UserXML == null ? "" : (string)XDocument.Parse(o.UserXML).Descendants("UserName").FirstOrDefault(),
                        Table = o.TableName,
                        Event = o.EventClassID,
                        Record = o.PrimaryIds == null ? "" : string.Join(", ", XDocument.Parse(o.PrimaryIds).Descendants().Where(e => !e.HasElements).Select(e => e.Name.LocalName + " " + e.Value))
                    }).ToList();
            }
        }
    }
}
