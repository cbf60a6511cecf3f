/*
 * Shows this machine's identifier as labelled pieces and lets the user activate it in one of three
 * ways: online, with a key file, or by account. The load handler reads the stored license from the
 * registry. It picks either the CPU ID or the system ID, and it creates `cls_Activation`, so it
 * must run before any button handler. The online and key-file handlers both store the license with
 * `SaveLicense`, check it with `VerifyLicenseInformation`, and then read `Active`. The form is
 * also lockable. It follows the `onLock` event of its lock source and covers itself with the
 * `Redacted` panel until `frmUnlock` succeeds.
 */
using Mibemex;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.User;
using Mibemex.Licensing;
using Mibemex.UIControls;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;

namespace Cydario.Licensing
{
    public partial class frmActivateMibemex: Form, iLockable
    {
        /// <summary>
        /// Created in the load handler and shared by every activation path; it is null until the
        /// form has loaded.
        /// </summary>
        private clsActivation cls_Activation;
        /// <summary>
        /// The identifier shown on screen and sent online. It is either the CPU ID or the system
        /// ID, set in the load handler.
        /// </summary>
        private string str_License;
        /// <summary>
        /// Owner whose lock events this form follows; the form unsubscribes in `FormClosed`.
        /// </summary>
        private iLockable LockSource;

        /// <summary>
        /// `lockSource` is dereferenced at once, so it must not be null. Locking it also locks this
        /// form, and its user is passed on to `frmUnlock`.
        /// </summary>
        public frmActivateMibemex(iLockable lockSource)
        {
            InitializeComponent();

            LockSource = lockSource;
            LockSource.onLock += Lock;
            SelectedUser = LockSource.SelectedUser;
        }

        /// <summary>
        /// Read from the label's visibility, which the load handler sets from the stored license,
        /// so this is false before load.
        /// </summary>
        private bool WasUnlimitedDistribution => lblMMA.Visible;

        private void frmActivateMibemex_Load(object sender, EventArgs e)
        {
            Text = @"Mibemex Activation (Version " + Assembly.GetExecutingAssembly().GetName().Version + @")";
            cls_Activation = new clsActivation();

            Mibemex.Licensing.Licensing licensing = new Mibemex.Licensing.Licensing();
            // The registry license decides which identifier is shown and whether the distribution
            // marker is visible.
            licensing.LoadLicenseFromRegistry();

            lblMMA.Visible = licensing.unlimitedDistribution;
            if (!licensing.unlimitedDistribution)
            {
                str_License = licensing.GetCPUID();
            }
            else
            {
                str_License = licensing.SystemID;
            }

            // One letter labels each piece, so at most eleven pieces (55 characters) can be shown
            // before indexing past the end.
            string forLicense = @"ABCDEFGHIJK";
            string[] parts = LicensePartitions(str_License, 5);
            int width = 0;

            // Pieces are added last-first with Dock Left. WinForms docks the control added last
            // first, so `parts[0]` ends up leftmost and the pieces read A, B, C from left to
            // right.
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                ctrlLicensePiece piece = new ctrlLicensePiece();
                piece.PieceLabel = forLicense[i].ToString();
                piece.Piece = parts[i];
                piece.Dock = DockStyle.Left;
                piece.TabIndex = i + 1;
                piece.TabStop = false;
                pnlLicense.Controls.Add(piece);
                // Keeps the width of one piece for centring, which assumes all pieces are equally
                // wide.
                width = piece.Width;
            }

            // Centres the row as if it had room for nine pieces. For example, 4 pieces of width 50
            // give (9 − 4) × 50 / 2 = 125 extra pixels of left padding. Nine or more pieces get no
            // padding.
            if (parts.Length < 9)
            {
                int padding = ((9 - parts.Length) * width) / 2;
                pnlLicense.Padding = new Padding(pnlLicense.Padding.Left + padding, pnlLicense.Padding.Top, pnlLicense.Padding.Right, pnlLicense.Padding.Bottom);
            }
        }

        /// <summary>
        /// Splits a string into chunks, rounding the count up. For example, 12 characters with size
        /// 5 give 12 / 5 = 2, plus 1 for the remainder, so chunks of 5, 5 and 2. An empty string
        /// gives an empty array, and a size of zero throws.
        /// </summary>
        public string[] LicensePartitions(string _License, int _PartitionSize)
        {
            int count = _License.Length / _PartitionSize;
            if (_License.Length % _PartitionSize > 0)
            {
                count += 1;
            }

            string[] retVal = new String[count];
            for (int i = 0; i < count; i++)
            {
                // Only the last chunk may be shorter; it takes whatever remains.
                if (i == count - 1)
                {
                    retVal[i] = _License.Substring(i * _PartitionSize, _License.Length - i * _PartitionSize);
                }
                else
                {
                    retVal[i] = _License.Substring(i * _PartitionSize, _PartitionSize);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Tries online activation first. Every failure, including a bad server reply, a failed
        /// check or an exception, falls through to the key-file prompt below.
        /// </summary>
        private void bttnActivate_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            var headers = smallRequest.GetActivationRequest(str_License).headers;

            // The distribution flag must reach the licensing object before `SaveLicense` runs.
            cls_Activation.cls_Licensing.WasUnlimitedDistribution = WasUnlimitedDistribution;

            // Accepts only a 200 status with a body longer than three characters; anything else
            // goes straight to the fallback.
            if (headers["status"] == "200" && headers.ContainsKey("body") && headers["body"].ToString().Length > 3)
            {
                try
                {
                    // only verify the license information when the license was saved successfully
                    if (cls_Activation.SaveLicense("" /* license file path */, headers["body"] /* license */, true))
                    {
                        cls_Activation.VerifyLicenseInformation();
                    }
                    else
                    {
                        cls_Activation.Active = false;
                    }

                    // `Active` decides success whether it was set by verification or cleared by a
                    // failed save.
                    if (cls_Activation.Active)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show(this, "Activation successful!", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        MibemexVariables.SetData("ProductID", cls_Activation.ProductID);

                        this.DialogResult = DialogResult.OK;

                        this.Cursor = Cursors.Default;
                        // Returning here is the only way online success skips the key-file
                        // fallback.
                        return;
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        HandleErrors();
                    }
                }
                catch (Exception ex)
                {
                    frmError.logException(ex);
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(this, "The information on the Activation Server is incorrect." + Environment.NewLine + "Please contact Mibemex at 1-800-555-0199 to resolve this issue.", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Reached after any online failure, even one already reported by `HandleErrors` or the
            // catch block, so the user may see two messages.
            this.Cursor = Cursors.Default;

            // The `NO_SERVER` text is added to the message only when the request reported that
            // status.
            MessageBox.Show(this, "Unable to activate online." + (headers["status"] == smallRequest.NO_SERVER ? " " + smallRequest.NO_SERVER + "." : "") + Environment.NewLine + Environment.NewLine + "You will next be prompted for a Key File. If you have received one from Mibemex, browse to its location. If you have not received one or need further assistance please contact Mibemex at 800-555-0199.", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Information);
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = @"Open Mibemex Activation Key File";
            dialog.Filter = @"Mibemex Activation Key File (*.tsikey)|*.tsikey";
            dialog.RestoreDirectory = true;
            // A cancelled dialog or an empty file name ends the attempt silently.
            if (dialog.ShowDialog(this) == DialogResult.OK && dialog.FileName != @"")
            {
                try
                {
                    // Passes a file path and no license body, the reverse of the online call
                    // above.
                    if (cls_Activation.SaveLicense(dialog.FileName, (string[])null, true))
                    {
                        cls_Activation.VerifyLicenseInformation();
                    }
                    else
                    {
                        cls_Activation.Active = false;
                    }
                    if (cls_Activation.Active)
                    {
                        MessageBox.Show(this, "Activation successful!", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        MibemexVariables.SetData("ProductID", cls_Activation.ProductID);
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        HandleErrors();
                    }
                }
                catch (Exception ex)
                {
                    frmError.logException(ex);
                    MessageBox.Show(this, "The information in the file is incorrect." + Environment.NewLine + "Please contact Mibemex at 1-800-555-0199 to resolve this issue.", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// Lists the errors collected by `cls_Activation` if there are any; otherwise it reports
        /// that the license does not match this product.
        /// </summary>
        private void HandleErrors()
        {
            if (cls_Activation.activationErrors.Any())
            {
                string errors = @"There was a problem with the Mibemex activation. The following error(s) have occured:" + Environment.NewLine + Environment.NewLine + cls_Activation.GetActivationErrors();
                MessageBox.Show(this, errors, "Mibemex Activation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(this, "Your license does not apply to Mibemex.", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void emailLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the `mailto` address from `SupportMailto` through `SystemOpener`.
            Process.Start(SystemOpener.StartInfo(SupportMailto()));
        }

        /// <summary>
        /// The mailto address of the support e-mail link, with the version and the System ID.
        /// </summary>
        public string SupportMailto()
        {
            // Uses the same five-character grouping as the on-screen pieces. For example, a
            // 12-character ID becomes `xxxxx-xxxxx-xx` in the body.
            string[] idparts = LicensePartitions(str_License, 5);
            // Adds an extra "Type" line only when the license has unlimited distribution; "%0A" is
            // an encoded line break.
            string mmativity = WasUnlimitedDistribution ? @"%0AType: 13131" : @"";

            string emailBody =
                @"Please fill in the first four lines.%0A%0A" +
                @"Full Name: %0ACompany Name: %0ADesktop/Laptop/Server (D/L/S): %0APhone Number: %0A" +
                @"Version: " + Assembly.GetExecutingAssembly().GetName().Version + @"%0ASystem ID: " + string.Join("-", idparts) + mmativity + @"%0A%0A";
            return @"mailto://support@softwarevendor.example?subject=Mibemex activation&body=" + emailBody;
        }

        /// <summary>
        /// Key-file activation without the online attempt. Unlike the fallback above, it does not
        /// log `FormatException`.
        /// </summary>
        private void bttnActivateUsingFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog _dialog = new OpenFileDialog();
            _dialog.Title = @"Open Mibemex Activation Key File";
            _dialog.Filter = @"Mibemex Activation Key File (*.tsikey)|*.tsikey";
            _dialog.RestoreDirectory = true;

            // Sets the distribution flag before saving, as the online path does.
            cls_Activation.cls_Licensing.WasUnlimitedDistribution = WasUnlimitedDistribution;

            if (_dialog.ShowDialog(this) == DialogResult.OK && _dialog.FileName != @"")
            {
                try
                {
                    if (cls_Activation.SaveLicense(_dialog.FileName, (string[])null, true))
                    {
                        cls_Activation.VerifyLicenseInformation();
                    }
                    else
                    {
                        cls_Activation.Active = false;
                    }
                    if (cls_Activation.Active)
                    {
                        MessageBox.Show(this, "Activation successful!", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        MibemexVariables.SetData("ProductID", cls_Activation.ProductID);
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        HandleErrors();
                    }
                }
                catch (System.FormatException exf)
                {
                    // Shows the exception text as it is and does not log it.
                    MessageBox.Show(this, exf.Message);
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "The information in the file is incorrect." + Environment.NewLine + "Please contact Mibemex at 1-800-555-0199 to resolve this issue.", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    frmError.logException(ex);
                }
            }
        }

        /// <summary>
        /// Raised by the `Locked` setter whenever the form is unlocked.
        /// </summary>
        public event EventHandler onUnlock;

        /// <summary>
        /// Wired to both the grey panel and its label, so a click anywhere on the overlay asks for
        /// credentials. OK unlocks and Abort closes this form with Abort; any other result leaves
        /// it locked.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock frm_unlock = new frmUnlock(SelectedUser))
            {
                DialogResult result = frm_unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                {
                    this.DialogResult = DialogResult.Abort;
                }
            }
        }

        private bool _locked = false;

        /// <summary>
        /// Setting true raises the `Redacted` overlay above the controls. Setting false sends it
        /// behind `panel1` and raises `onUnlock`.
        /// </summary>
        public bool Locked
        {
            get
            {
                return _locked;
            }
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
                    this.Focus();
                    onUnlock?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Called by the lock source. It passes the event on to this form's own `onLock`
        /// subscribers, so locks cascade.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            onLock?.Invoke(this, e);
        }

        public event EventHandler onLock;

        /// <summary>
        /// The setter already raises `onUnlock`, so subscribers get two calls for each `Unlock`.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            onUnlock?.Invoke(this, new EventArgs());
        }

        public Mibemex.DataAccess.Office.User.iLoginUser SelectedUser { get; set; }

        /// <summary>
        /// Without unlimited distribution, copies the pieces shown on screen. With it, copies the
        /// CPU ID, grouped the same way as `LicensePartitions`, instead of the system ID shown.
        /// </summary>
        private void bttnCopy_Click(object sender, EventArgs e)
        {
            if (!WasUnlimitedDistribution)
            {
                CopyControlID();
                return;
            }

            // The null-conditional calls return null if activation was never created, and the
            // method then falls back to the on-screen pieces.
            string cpuID = cls_Activation?.cls_Licensing?.GetCPUID();
            if (string.IsNullOrEmpty(cpuID))
            {
                CopyControlID();
                return;
            }

            int count = 5;
            int tot = cpuID.Length / count;
            if (cpuID.Length % count > 0)
            {
                tot += 1;
            }

            string[] parts = new String[tot];
            for (int i = 0; i < tot; i++)
            {
                if (i == tot - 1)
                {
                    parts[i] = cpuID.Substring(i * count, cpuID.Length - i * count);
                }
                else
                {
                    parts[i] = cpuID.Substring(i * count, count);
                }
            }

            string id = string.Join("-", parts);
            Clipboard.SetData(@"Text", id);
        }

        /// <summary>
        /// Sorting by label letter restores reading order whatever the order of the control
        /// collection; empty pieces are skipped.
        /// </summary>
        private void CopyControlID()
        {
            var parts = pnlLicense.Controls.OfType<ctrlLicensePiece>()
                .Where(o => o.Piece.Length > 0)
                .OrderBy(o => o.PieceLabel)
                .Select(o => o.Piece)
                .ToArray();

            string id = string.Join("-", parts);
            Clipboard.SetData(@"Text", id);
        }

        /// <summary>
        /// `frmSiteActivation` receives the shared activation object, and `Active` is read back
        /// from it after the dialog returns OK.
        /// </summary>
        private void bttnAccountActivation_Click(object sender, EventArgs e)
        {
            string _ID;

            // The system ID is sent only for unlimited distribution; otherwise the displayed
            // identifier is sent.
            if (WasUnlimitedDistribution)
            {
                _ID = cls_Activation.SystemID;
            }
            else
            {
                _ID = str_License;
            }

            using (frmSiteActivation frm = new frmSiteActivation(_ID, cls_Activation))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    if (cls_Activation.Active)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show(this, "Activation successful!", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        MibemexVariables.SetData("ProductID", cls_Activation.ProductID);

                        this.DialogResult = DialogResult.OK;

                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        HandleErrors();
                    }
                }
                else
                {
                    // A cancelled account dialog clears the e-mail address it may have stored on
                    // the shared object.
                    cls_Activation.EmailAddress = null;
                }

            }
        }

        /// <summary>
        /// Unsubscribing stops the lock source from calling `Lock` on a closed form.
        /// </summary>
        private void frmActivateMibemex_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (LockSource != null)
            {
                LockSource.onLock -= Lock;
                SelectedUser = null;
            }
        }
    }
}
