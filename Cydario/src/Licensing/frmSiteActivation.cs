/*
 * Runs the interactive activation dialog: the user submits an email, the activation site answers
 * with a next action, and the form switches between email, registration and site-selection panels
 * until a license arrives or the user cancels. Only one panel is shown at a time, and the window
 * resizes to fit it. A received license is saved and verified through the clsActivation passed in
 * by the caller. A Deactivate answer for the stored email expires the license when the form closes
 * without an OK result. activationParameters gathers the email, device type, system ID and chosen
 * activation across the steps.
 */
using Mibemex;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Cydario.Licensing
{
    public partial class frmSiteActivation : Form
    {
        /// <summary>
        /// Created once per form and updated at each step, so a site selection reuses the email and
        /// type from the first submit.
        /// </summary>
        private ActivationParameter activationParameters;

        // Set current dialog will control what is visible
        // It always needs to be only one that is visible
        private void SetCurrentDialog(iActivationDialog currentDialog)
        {
            foreach (Control c in this.Controls)
            {
                if (c == currentDialog)
                {
                    c.Visible = true;
                    c.BringToFront();

                    // The client area is sized to fit the shown control: its size plus a 2-pixel
                    // border and margins. (The outer size plus the title-bar offset cut the bottom
                    // off under Mono, which reports no offset.)
                    this.ClientSize = new Size(c.Width + 2 + c.Margin.Left + c.Margin.Right, c.Height + 2 + c.Margin.Top + c.Margin.Bottom);
                    c.Location = new System.Drawing.Point(1, 1);
                    iActivationDialog active_dialog = c as iActivationDialog;
                    if (active_dialog != null)
                    {
                        // The shown panel takes over the accept button, the focus and the window
                        // title; the others are marked inactive, which RequestActivation checks
                        // through ctrlRegister.isActive.
                        active_dialog.SetAccept(this);
                        active_dialog.GrantFocus();
                        active_dialog.isActive = true;
                        this.Text = active_dialog.TitleText;
                    }
                    // Any loading image is closed whenever a panel is shown.
                    clsLoadingImage.CloseWorkingImage();
                }
                else
                {
                    iActivationDialog c2 = c as iActivationDialog;
                    if (c2 != null)
                    {
                        c2.isActive = false;
                    }
                    c.Visible = false;
                }
            }
        }

        private clsLoadingImage clsLoadingImage;
        private clsActivation cls_Activation;
        /// <summary>
        /// Set when the site says to deactivate the stored email, cleared by a successful save, and
        /// acted on in FormClosing.
        /// </summary>
        private bool DoDeactivation;

        /// <summary>
        /// ID becomes the system ID sent with every request; clsActivation is shared with the
        /// caller, which sees the results of saving and verifying.
        /// </summary>
        public frmSiteActivation(string ID, clsActivation clsActivation)
        {
            InitializeComponent();
            ctrlEmail.SubmitEmail += ctrlEmail_SubmitEmail;
            ctrlEmail.Email_Cancel += this.ctrlEmail_Email_Cancel;
            ctrlRegister.Register_Back += this.ctrlRegister_Back;
            ctrlRegister.Register += this.ctrlRegister_Register;
            ctrlSelectActivation.Back += this.ctrlSelectActivation_Back;
            ctrlSelectActivation.SelectActivation += this.ctrlSelectActivation_SelectActivation;

            activationParameters = new ActivationParameter();
            activationParameters.SystemID = ID;
            cls_Activation = clsActivation;
        }

        private void frmSiteActivation_Load(object sender, EventArgs e)
        {
            string email = cls_Activation.EmailAddress;
            if (!(string.IsNullOrEmpty(email)))
            {
                ctrlEmail.SetEmail(email);
            }
            // The loading image is created only here, so the handlers and FormClosing depend on
            // Load having run first.
            clsLoadingImage = new Mibemex.clsLoadingImage(this);
            SetCurrentDialog(ctrlEmail);
        }

        // ****************
        // Email dialog
        // ****************
        private void ctrlEmail_Email_Cancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // ******************
        // Register User page
        // ******************
        private void ctrlRegister_Back(object sender, EventArgs e)
        {
            SetCurrentDialog(ctrlEmail);
        }

        // ***********************
        // Select Activation Event
        // ***********************
        private void ctrlSelectActivation_Back(object sender, EventArgs e)
        {
            SetCurrentDialog(ctrlEmail);
        }

        // Send email and see what happens
        public void ctrlEmail_SubmitEmail(object sender, EventArgs e)
        {
            // Only RequestLicenceArgs carry the email; other event args are ignored.
            RequestLicenceArgs args = e as RequestLicenceArgs;
            if (args != null)
            {
                try
                {
                    ctrlRegister.EmailAddress = args.Email;
                    activationParameters.Email = args.Email;
                    activationParameters.Type = args.DeviceType;

                    RequestActivation();
                }
                catch (Exception ex)
                {
                    // Exceptions from the request, including a FormatException when the license is
                    // for another machine, are shown as an activation error.
                    ShowError(true, exception: ex);
                }
            }
        }

        private void ctrlRegister_Register(object sender, EventArgs e)
        {
            RegisterParameters param = e as RegisterParameters;
            if (param != null)
            {
                RegisterUser(param);
            }
        }


        private void ctrlSelectActivation_SelectActivation(object sender, EventArgs e)
        {
            SelectActivationEventArgs args = e as SelectActivationEventArgs;
            if (args != null)
            {
                // The chosen activation ID is added to the existing parameters and the same
                // request is sent again.
                activationParameters.ActivationID = args.ActivationID;
                RequestActivation();
            }
        }

        private void RequestActivation()
        {

            clsLoadingImage.ShowWorkingImage(false);
            // The call is synchronous; the interface waits for the reply while the loading image
            // shows.
            SiteResponse response = SiteAccessor.RequestActivation(activationParameters, false);
            DialogInfo dlg = response.ResponseDialog;

            switch (response.NextAction)
            {
                // Happy Path where we get a license and activate
                case ResponseAction.Continue:
                    ActivateLicense(response.LicenseData);
                    break;

                // The user needs to create an account
                case ResponseAction.Register:
                    SetCurrentDialog(ctrlRegister);
                    break;

                // The user needs to say which site they belong to for the activation
                // They have multiple owned sites
                // Show the sites to activate
                case ResponseAction.SelectActivation:
                    ShowActivations(response.AvailableActivations);
                    break;

                // User needs to deactivate
                // Will show an error dialog
                // If the email and this email match the license then we will expire the license
                case ResponseAction.Deactivate:
                    // Deactivation is armed only when the submitted email equals the one already
                    // stored.
                    if (cls_Activation.EmailAddress == activationParameters.Email)
                    {
                        DoDeactivation = true;
                    }
                    if (ctrlRegister.isActive)
                    {
                        SetCurrentDialog(ctrlEmail);
                    }
                    break;

                case ResponseAction.UserRetry:
                    if (ctrlRegister.isActive)
                    {
                        SetCurrentDialog(ctrlEmail);
                    }
                    break;
            }

            clsLoadingImage.CloseWorkingImage();

            if (dlg != null)
            {
                frmError errorDlg = new frmError(dlg);
                if (response.ResponseException != null)
                {
                    errorDlg.e = response.ResponseException;
                }
                errorDlg.ShowDialog(this);
            }
        }

        private void ShowActivations(List<ActivationDetails> activations)
        {
            this.ctrlSelectActivation.SetActivationList(activations);
            SetCurrentDialog(this.ctrlSelectActivation);
        }

        private void RegisterUser(RegisterParameters param)
        {
            clsLoadingImage.ShowWorkingImage(false);

            SiteResponse response = SiteAccessor.RegisterUser(param);
            DialogInfo dlg = response.ResponseDialog;

            // Only Continue leads on to activation, and that request is sent after the site's
            // message has been dismissed.
            bool doActivation = false;

            if (response.NextAction == ResponseAction.Continue)
            {
                doActivation = true;
            }

            clsLoadingImage.CloseWorkingImage();

            if (dlg != null)
            {
                frmError errorDlg = new frmError(dlg);
                if (response.ResponseException != null)
                {
                    errorDlg.e = response.ResponseException;
                }
                errorDlg.ShowDialog(this);
            }

            // If we get success then we want to try activating.
            // Sometimes if a user is added through an different service then they are
            // activated.  
            if (doActivation)
            {
                RequestActivation();
            }
        }

        /// <summary>
        /// The form closes with OK even when saving fails, so FormClosing never expires a license
        /// after this point.
        /// </summary>
        private void ActivateLicense(string license)
        {
            string savedEmail = cls_Activation.EmailAddress;
            // The submitted email is put in place before the license is saved and verified; on
            // failure the previous email is restored and Active is cleared.
            cls_Activation.EmailAddress = activationParameters.Email;
            if (cls_Activation.SaveLicense("", license, false))
            {
                DoDeactivation = false;
                cls_Activation.VerifyLicenseInformation();
                if (cls_Activation.Active)
                {
                   MibemexConfiguration mibemex = new MibemexConfiguration();
                    // A successful activation pushes the next server check a month ahead.
                    mibemex.CheckDate = DateTime.Today.AddMonths(1);
                }
            }
            else
            {
                cls_Activation.EmailAddress = savedEmail;
                cls_Activation.Active = false;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        // ***********
        // Show Error
        // ***********
        private void ShowError(bool isActivation, Exception exception = null, string reason = null)
        {
            DialogInfo dlg = new DialogInfo();

            dlg.DlgButtons = DialogButtons.OK;
            if (isActivation)
            {
                dlg.DlgTitle = "Activation Error";
            }
            else
            {
                dlg.DlgTitle = "Registration Error";
            }
            if (reason != null)
            {
                dlg.DlgMessage = "If this error continues to occur, please contact Mibemex at 1-800-555-0100 for assistance.";
            }
            else
            {
                dlg.DlgMessage = "An unexpected error has occurred. If this error continues to occur, " +
                                 "please contact Mibemex at 1-800-555-0100 for assistance.";
            }
            if (exception != null)
            {
                dlg.DlgReason = exception.Message;
            }
            else
            {
                dlg.DlgReason = reason ?? "";
            }
            dlg.DlgType = DialogType.Warning;
            frmError errorDlg = new frmError(dlg);

            if (exception != null)
            {
                errorDlg.e = exception;
            }
            clsLoadingImage.CloseWorkingImage();
            errorDlg.ShowDialog(this);
        }

        private void frmSiteActivation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK && DoDeactivation)
            {
                if (!string.IsNullOrEmpty(cls_Activation.EmailAddress))
                {
                    // forceExpire is false only when EmailDeactivated is true, and ExpireLicense
                    // then does nothing; otherwise the license is expired whether or not it is
                    // active.
                    bool forceExpire = cls_Activation?.cls_Licensing?.EmailDeactivated == true ? false : true;
                    cls_Activation.ExpireLicense(forceExpire);
                }
            }

            clsLoadingImage.CloseWorkingImage();
        }
    }
}
