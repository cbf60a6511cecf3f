/*
 * Decides whether the application may run by combining an installed license, its expiration date
 * and a date-based evaluation, all read through one shared cls_Licensing object. Each Verify
 * method first creates the license store and loads the registry copy. It then confirms a license,
 * warns when one ends within 30 days, or checks or starts a 30-day evaluation that is saved back
 * to the registry. SaveLicense turns downloaded text into lines, loads them and writes the license
 * to the registry only when it matches this machine or allows unlimited distribution.
 * StartLicenseCheck asks the server at most once a month unless forced, then either saves a new
 * license and re-verifies or expires the current one. Errors from cls_Licensing collect in
 * activationErrors until GetActivationErrors reports and removes them by priority.
 */
using Mibemex;
using Mibemex.Dialog;
using Mibemex.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Cydario.Licensing
{
    public class clsActivation
    {
        /// <summary>
        /// Shared licensing engine; every property and method here reads or writes through it, and
        /// VerifyLicenseInformation publishes it to MibemexVariables under "Licensing".
        /// </summary>
        public Mibemex.Licensing.Licensing cls_Licensing;

        /// <summary>
        /// Length of a new evaluation: a trial started today ends 30 days later and is stored in
        /// yyyy/MM/dd form.
        /// </summary>
        const int EVALUATION_DAYS = 30;
        /// <summary>
        /// Warning window: a license or evaluation with 30 or fewer whole days left is flagged as
        /// expiring, so one ending in 12 days warns and one ending in 45 does not.
        /// </summary>
        const int EXPIRATION_NAG_DAYS = 30;

        /// <summary>
        /// Collects errors copied from cls_Licensing after each verification or save; entries stay
        /// until GetActivationErrors removes the reported priority group, so repeated calls can add
        /// the same error again.
        /// </summary>
        public List<Mibemex.Licensing.Licensing.activationError> activationErrors = new List<Mibemex.Licensing.Licensing.activationError>();

        public clsActivation()
        {
            cls_Licensing = new Mibemex.Licensing.Licensing();
        }

        /// <summary>
        /// Set true by VerifyLicenseInformation only after the main license verifies;
        /// frmSiteActivation clears it when saving a license fails.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// A MibemexExpiration of DateTime.MinValue is treated as no expiration date and is never
        /// expired; otherwise the license counts as expired only when its date is before today, so
        /// one ending today is still valid.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                bool is_expired = false;
                if (MibemexExpiration != DateTime.MinValue)
                {
                    if (MibemexExpiration < DateTime.Today)
                    {
                        is_expired = true;
                    }
                }
                return is_expired;
            }
        }

        public DateTime MibemexExpiration
        {
            // The null-conditional passes null to DataConversion.ToDateTime when cls_Licensing is
            // null; IsExpired treats a MinValue result as no date.
            get { return DataConversion.ToDateTime(this.cls_Licensing?.getMibemexExpiration()); }
        }

        /// <summary>
        /// Reset to false at the start of VerifyLicenseInformation and set only when a verified
        /// license has 30 or fewer days left.
        /// </summary>
        public bool expiring { get; set; }

        public bool Evaluation { get; set; }

        /// <summary>
        /// Holds the end of the evaluation or, for a verified license inside the warning window,
        /// its expiration date.
        /// </summary>
        public DateTime EvaluationDate { get; set; }
        
        /// <summary>
        /// Result of VerifyIntelicurveLicenseInformation. The new LicenseStatus() calls below give
        /// zeroed fields: valid, Evaluation and expiring are false and EvaluationDate is
        /// DateTime.MinValue.
        /// </summary>
        public struct LicenseStatus
        {
            public bool expiring;
            public DateTime EvaluationDate;
            public bool Evaluation;
            public bool valid;
            private LicenseStatus(bool val = true)
            {
                this.expiring = false;
                this.EvaluationDate = new DateTime();
                this.valid = val;
                this.Evaluation = false;
            }
        }

        public string SystemID
        {
            get
            {
                // Machine identifier; SaveLicense compares a loaded license's SystemID with it.
                return cls_Licensing.GetCPUID();
            }
        }

        public string ProductID
        {
            get
            {
                return cls_Licensing.GetMibemexProductID();
            }
        }

        public string EmailAddress
        {
            get
            {
                return cls_Licensing.EmailAddress;
            }
            set
            {
                cls_Licensing.EmailAddress = value;
            }
        }

        /// <summary>
        /// Sets Active, expiring, Evaluation and EvaluationDate for the main license. Any exception
        /// is written to the console and swallowed, so the fields keep whatever values were set
        /// before the failure.
        /// </summary>
        public void VerifyLicenseInformation()
        {
            try
            {
                // The store must exist and the registry copy must be loaded before any Verify or
                // get call below reads license data.
                cls_Licensing.CreateLicenseDatabase();
                cls_Licensing.LoadLicenseFromRegistry();

                expiring = false;

                if (cls_Licensing.VerifyMibemexInformation())
                {
                    // An expiration 20 days ahead gives diffResult.Days of 20, inside the 30-day
                    // window, so expiring becomes true; 31 days ahead leaves expiring false, but
                    // both set Active.
                    DateTime Xdate = DateTime.Parse(cls_Licensing.getMibemexExpiration());
                    TimeSpan diffResult = Xdate.Subtract(DateTime.Today);

                    if (diffResult.Days <=  EXPIRATION_NAG_DAYS)
                    {
                        // The splash screen is closed whenever a warning state is reached.
                        if (Program.mysplash.Visible)
                        {
                            Program.mysplash.closeForm();                        
                        }
                        expiring = true;
                        EvaluationDate = DateTime.Parse(cls_Licensing.getMibemexExpiration());
                        // The product ID is published only when the license is near its end.
                        MibemexVariables.SetData<string>("ProductID", cls_Licensing.GetMibemexProductID());
                        this.Active = true;
                    }
                    else
                    {
                        this.Active = true;
                    }
                    MibemexVariables.SetData<Mibemex.Licensing.Licensing>("Licensing", cls_Licensing);
                }
                else
                {
                    // Without a verified license, Evaluation depends on the evaluation record.
                    this.Active = false;
                    
                    if (cls_Licensing.MibemexEvaluationExists())
                    {
                        EvaluationDate = DateTime.Parse(cls_Licensing.GetMibemexEvaluation());
                        // The remaining evaluation is parsed as the evaluation end date: 5 days
                        // ahead gives 5 and Evaluation true, 3 days ago gives -3 and Evaluation
                        // false; more than 30 days ahead leaves Evaluation unchanged.
                        DateTime xdate = DateTime.Parse(cls_Licensing.getRemainingEvaluation());
                        TimeSpan diffResult = xdate.Subtract(DateTime.Today);

                        if (diffResult.Days <= EXPIRATION_NAG_DAYS)
                        {
                            if (diffResult.Days < 0)
                            {
                                Evaluation = false;
                            }
                            else
                            {
                                if (Program.mysplash.Visible)
                                {
                                    Program.mysplash.closeForm();
                                }
                                Evaluation = true;
                            }
                        }
                    }
                    else
                    {
                        // With no evaluation record yet, one is created ending 30 days from today
                        // and saved to the registry, so later runs take the branch above.
                        cls_Licensing.SetMibemexEvaluation(DateTime.Today.AddDays(EVALUATION_DAYS).ToString("yyyy/MM/dd"));
                        cls_Licensing.SaveEvaluationToRegistry();
                        EvaluationDate = DateTime.Today.AddDays(EVALUATION_DAYS);
                        Evaluation = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs even after an exception, so errors from cls_Licensing are always collected
                // and the licensing object is always published.
                activationErrors.AddRange(this.cls_Licensing.activationErrors);
                MibemexVariables.SetData<Mibemex.Licensing.Licensing>("Licensing", cls_Licensing);
            }
        }

        /// <summary>
        /// Returns whether the editor may run. startTrial matters only when no editor evaluation
        /// record exists; showMessage and parentForm control the expiry warning box.
        /// </summary>
        public bool VerifyEditorLicenseInformation(bool startTrial, bool showMessage = false, Form parentForm = null)
        {
            try
            {
                cls_Licensing.CreateLicenseDatabase();
                cls_Licensing.LoadLicenseFromRegistry();

                if (cls_Licensing.EditorEvaluationExists())
                {
                    // Bad record, we need to block
                    if (String.IsNullOrEmpty(cls_Licensing.GetEditorEvaluation()))
                    {
                        // An empty evaluation date leaves Evaluation false and falls through to
                        // VerifyEditorInformation for the result.
                        Evaluation = false;
                    }
                    else
                    {
                        EvaluationDate = DateTime.Parse(cls_Licensing.GetEditorEvaluation());
                        // Whole days to the evaluation end: ending in 10 days gives 10; an
                        // evaluation that ended yesterday gives -1, so Evaluation becomes false
                        // and the full license check decides.
                        int days = EvaluationDate.Subtract(DateTime.Today).Days;

                        if (days < 0)
                        {
                            Evaluation = false;
                        }
                        else
                        {
                            if (Program.mysplash.Visible)
                            {
                                Program.mysplash.closeForm();
                            }
                            // An unexpired evaluation returns true here only when the editor has
                            // no active license; when it has one, control continues to
                            // VerifyEditorInformation.
                            if (!cls_Licensing.IsEditorActive())
                            {
                                // The warning appears only when the caller asked for it and 30 or
                                // fewer days remain.
                                if (showMessage && days <= EXPIRATION_NAG_DAYS)
                                {
                                    ShowErrorTopMost(parentForm, $@"Your Evaluation will Expire in {days} day(s)", @"InteliNote Activation");
                                }
                                Evaluation = true;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // With startTrial false no record is written, and the method still returns
                    // true.
                    if (startTrial)
                    {
                        cls_Licensing.SetEditorEvaluation(DateTime.Today.AddDays(EVALUATION_DAYS).ToString("yyyy/MM/dd"));
                        cls_Licensing.SaveEvaluationToRegistry();
                        // EvaluationDate is read back from the stored string, so it matches what
                        // was saved.
                        EvaluationDate = DateTime.Parse(cls_Licensing.GetEditorEvaluation());
                        this.Evaluation = true;

                        if (showMessage && !this.cls_Licensing.IsEditorActive())
                        {
                            ShowErrorTopMost(parentForm, $@"Your Evaluation will Expire in {EVALUATION_DAYS} day(s)", @"InteliNote Activation");
                        }
                    }
                    // if there is no evaluation we let them continue
                    return true;
                }
               
                // Reached when an evaluation record exists but did not return true above: it is
                // empty or expired, or the editor is already active.
                return cls_Licensing.VerifyEditorInformation(showMessage, parentForm);
            }
            catch
            {
                // On any exception the full license check is tried once more; a second exception
                // yields false.
                try
                {
                    return cls_Licensing.VerifyEditorInformation(showMessage, parentForm);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Reports the state as a LicenseStatus instead of setting this object's fields, and shows
        /// its own warnings through ShowErrorTopMost.
        /// </summary>
        public LicenseStatus VerifyIntelicurveLicenseInformation(Form parentForm = null)
        {
            try
            {
                cls_Licensing.CreateLicenseDatabase();
                cls_Licensing.LoadLicenseFromRegistry();

                LicenseStatus isValid = new LicenseStatus();

                if (cls_Licensing.VerifyIntelicurveInformation())
                {
                    System.DateTime Xdate = System.DateTime.Parse(cls_Licensing.getIntelicurveExpiration());
                    TimeSpan diffResult = Xdate.Subtract(DateTime.Today);

                    // A verified license with 30 or fewer days left shows a warning and is marked
                    // expiring but stays valid; EvaluationDate keeps its default on this path.
                    if (diffResult.Days <= EXPIRATION_NAG_DAYS)
                    {
                        if (Program.mysplash.Visible)
                        {
                            Program.mysplash.closeForm();
                        }
                        ShowErrorTopMost(parentForm, $@"Your License will Expire in {diffResult.Days} day(s)", @"InteliCurve Activation");
                        isValid.expiring = true;
                        isValid.valid = true;
                    }
                    else
                    {
                        isValid.valid = true;
                    }
                    return isValid;
                }
                else
                {
                    isValid.valid = false;

                    if (cls_Licensing.IntelicurveEvaluationExists())
                    {
                        // Bad record, we need to block
                        if (String.IsNullOrEmpty(cls_Licensing.GetIntelicurveEvaluation()))
                        {
                            isValid.Evaluation = false;
                        }
                        else
                        {
                            isValid.EvaluationDate = DateTime.Parse(cls_Licensing.GetIntelicurveEvaluation());
                            // An evaluation ending in 7 days shows a warning and sets Evaluation
                            // and expiring; one that ended 2 days ago gives -2 and Evaluation
                            // false.
                            int days = isValid.EvaluationDate.Subtract(DateTime.Today).Days;

                            if (days <= EXPIRATION_NAG_DAYS)
                            {
                                if (days < 0)
                                {
                                    isValid.Evaluation = false;
                                }
                                else
                                {
                                    if (Program.mysplash.Visible)
                                    {
                                        Program.mysplash.closeForm();
                                    }
                                    ShowErrorTopMost(parentForm, $@"Your Evaluation will Expire in {days} day(s)", @"Intelicurve Evaluation");
                                    isValid.Evaluation = true;
                                    isValid.expiring = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // If you get in here it should mean that this is the first time 
                        // you are launching Intelicurve and you don't have a license
                        // At this point you would see if the expiration on the license 
                        // registry key is less han today.            
                        string expirationdate = cls_Licensing.getIntelicurveExpiration();
                        // The licensing object is published before the expiration check, so it is
                        // available even when the method returns early.
                        MibemexVariables.SetData<Mibemex.Licensing.Licensing>("Licensing", cls_Licensing);

                        // A stored expiration that has passed means a license existed and ran out,
                        // so no new trial starts; a null string skips this test. A date-only value
                        // parses to midnight and is compared with DateTime.Now, so an expiration
                        // dated today already counts as past here.
                        if (expirationdate != null && DateTime.Parse(expirationdate) < DateTime.Now)
                        {
                            isValid.valid = false;
                            isValid.Evaluation = false;
                            return isValid;
                        }
                        // On a first run a 30-day trial is saved and reported as an evaluation
                        // that is expiring.
                        cls_Licensing.SetIntelicurveEvaluation(DateTime.Today.AddDays(EVALUATION_DAYS).ToString("yyyy/MM/dd"));
                        cls_Licensing.SaveEvaluationToRegistry();
                        isValid.EvaluationDate = DateTime.Today.AddDays(EVALUATION_DAYS);
                        isValid.Evaluation = true;
                        isValid.expiring = true;
                    }
                    return isValid;
                }
            }
            catch
            {
                // Any exception yields a zeroed status, which is neither valid nor in evaluation.
                return new LicenseStatus();
            }
            }

        public bool SaveLicense(string _FileName, string RawLicense, bool isOldSystem = false)
        {
            string[] lines;
            if (RawLicense != null)
            {
                // The license website separates the lines with <br>, so we are
                // replacing <br> with \n.
                // Then we are removing the last line becuase it just has the Site ID
                // and we don't need that here.  Finally we need to remove the extra \r that is in the
                // data by default.
                string l = RawLicense.Replace("<br>", "\n");
                // For example, "L1<br>L2<br>SITE" becomes "L1\nL2\nSITE", is cut at the last break
                // to "L1\nL2", and gives the lines L1 and L2.
                l = l.Substring(0, l.LastIndexOf('\n'));
                l = l.Replace("\r", "");
                // RemoveEmptyEntries drops blank lines left by doubled breaks.
                lines = l.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                // Null text yields an empty array, not null, so the overload below loads it as
                // lines rather than reading the license file.
                lines = new string[0];
            }
            return SaveLicense(_FileName, lines, isOldSystem);
        }

        /// <summary>
        /// Loads a license from a file when lines is null, or from the given lines otherwise,
        /// writes it to the registry if it belongs to this machine, and returns whether the
        /// registry save succeeded. Throws FormatException when the license names another system
        /// and is not unlimited.
        /// </summary>
        public bool SaveLicense(string _FileName, string[] lines = null, bool isOldSystem = false)
        {
            bool source;
            bool oldSystem = isOldSystem;

            // old licenses are stored in the License file, it has to be valid
            if (lines == null)
            {
                source = this.cls_Licensing.LoadLicenseFile(_FileName);
                // Reading from the file always counts as the old system, whatever isOldSystem
                // says.
                oldSystem = true;
            }
            else
            {
                source = this.cls_Licensing.LoadLicenseString(lines);
            }

            if (!source)
            {
                // A failed load returns false after collecting cls_Licensing's errors; nothing is
                // written.
                activationErrors.AddRange(this.cls_Licensing.activationErrors);
                return false;
            }

            if (this.cls_Licensing.unlimitedDistribution || this.cls_Licensing.SystemID == this.cls_Licensing.GetCPUID())
            {
                // Make use we set the fields that we need to set
                this.cls_Licensing.EmailDeactivated = false;
                // IsUsingEmail enables the server check in StartLicenseCheck; licenses read from
                // the file or marked old turn it off.
                this.cls_Licensing.IsUsingEmail = !oldSystem;

                bool result = this.cls_Licensing.SaveLicenseToRegistry();
                // The evaluation record is saved too; its result is not part of the return value.
                this.cls_Licensing.SaveEvaluationToRegistry();
                activationErrors.AddRange(this.cls_Licensing.activationErrors);
                return result;
            }
            else
            {
                throw new FormatException("This license file is not for this machine");
            }
        }

        /// <summary>
        /// Reloads the registry license and copies it to the license file, returning whether the
        /// copy succeeded.
        /// </summary>
        public bool CopyRegistryActivation()
        {
            cls_Licensing.LoadLicenseFromRegistry();
            return cls_Licensing.CopyLicenseToFile();
        }

        /// <summary>
        /// Returns messages from only the most urgent priority present: level 1 if any, else level
        /// 2, else levels above 2, removing the reported entries. With errors at levels 1 and 3,
        /// the first call returns the level 1 messages and the next call the level 3 ones.
        /// </summary>
        public string GetActivationErrors()
        {
            string errstr = "";

            // Remove duplicates from the activation error list
            // If we have three licenses that are expired, we don't want to see expired
            // priority message three times.  

            // Priority Level 1 are license related problems.  If there are license 
            // only give back the license problems to the user.
            var tmpActErrors1 = activationErrors.Where(o => o.priorityLevel == 1).Distinct().ToList();
            // Distinct relies on the equality defined by activationError.
            var tmpActErrors2 = activationErrors.Where(o => o.priorityLevel == 2).Distinct().ToList();
            var tmpActErrors3 = activationErrors.Where(o => o.priorityLevel > 2).Distinct().ToList();

            if (tmpActErrors1 != null && tmpActErrors1.Count > 0)
            {
                foreach (var actError in tmpActErrors1)
                {
                    errstr += actError.message + Environment.NewLine;
                    // Take out the license errors so we don't get lots of them
                    activationErrors.Remove(actError);
                }
            }
            else if (tmpActErrors2 != null && tmpActErrors2.Count > 0)
            {
                foreach (var actError in tmpActErrors2)
                {
                    errstr += actError.message + Environment.NewLine;
                    // Take out the license errors so we don't get lots of them
                    activationErrors.Remove(actError);
                }
            }
            else if (tmpActErrors3 != null && tmpActErrors3.Count > 0)
            {
                foreach (var actError in tmpActErrors3)
                {
                    errstr += actError.message + Environment.NewLine;
                    // Take out the license errors so we don't get lots of them
                    activationErrors.Remove(actError);
                }
            }
            else
            {
                // Reached only when no entry has priority 1 or higher; those entries are returned
                // but left in the list.
                foreach (var actError in activationErrors)
                {
                    errstr += actError.message + Environment.NewLine;
                }
            }

            return errstr;
        }


        /// <summary>
        /// Without an owner, a TopMost form is created to own the message box so the warning
        /// appears above other windows, and it is disposed once the box closes.
        /// </summary>
        private void ShowErrorTopMost(Form parentForm, string message, string title)
        {
            if (parentForm == null)
            {
                Form tmpform = new Form();
                tmpform.TopMost = true;

                MessageBox.Show(tmpform, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tmpform.Dispose();
            }
            else
            {
                MessageBox.Show(parentForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        public  void ExpireLicense(bool ForceExpire = false)
        {
            // The license usually only expires if it is on, but this function is called by a 
            // deactivated e-mail address for some weird reason, so I am allowing an override.
            if ((ForceExpire || cls_Licensing.IsMibemexActive())
                && cls_Licensing.EmailDeactivated != true)
            {
                // Reached when the call is forced or the main license is active, and in both cases
                // only while EmailDeactivated is not true.
                cls_Licensing.ExpireLicenses();
            }
        }

        // Set up async request for license server.
        public void StartLicenseCheck(bool DoAsync = true, bool ForceCheck = false)
        {
            // Unlimited-distribution licenses and licenses not tied to an email are never checked
            // against the server; IsUsingEmail counts unless it is exactly false.
            if (!cls_Licensing.unlimitedDistribution)
            {
                if (cls_Licensing.IsUsingEmail != false && !String.IsNullOrEmpty(EmailAddress))
                {
                    MibemexConfiguration mibemex = new MibemexConfiguration();
                    var checkDate = mibemex.CheckDate;

                    bool startCheck = true;

                    // A stored CheckDate after today postpones the check; no date, or one that is
                    // today or earlier, lets it run, and ForceCheck ignores the date.
                    if (checkDate.HasValue)
                    {
                        if (checkDate.Value.Date > DateTime.Today.Date)
                        {
                            startCheck = false;
                        }
                    }

                    if (startCheck || ForceCheck)
                    {
                        // The next check date is set a month ahead before the request runs, so a
                        // failed or slow request is not repeated until then.
                        mibemex.CheckDate = DateTime.Today.AddMonths(1);

                        if (DoAsync)
                        {
                            // With DoAsync, RunLicenseCheck runs on a separate thread and this
                            // method returns at once; otherwise the caller waits for the server
                            // reply.
                            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.RunLicenseCheck));
                            thread.Start();
                        }
                        else
                        {
                            this.RunLicenseCheck();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the activation site about this email and machine. Continue with license data saves
        /// it through SaveLicense and re-runs VerifyLicenseInformation; Deactivate expires the
        /// license; other actions change nothing. Exceptions, including a FormatException from
        /// SaveLicense, are logged rather than thrown.
        /// </summary>
        private void RunLicenseCheck()
        {
            try
            {
                ActivationParameter activationParameters = new ActivationParameter();
                activationParameters.Email = EmailAddress;
                activationParameters.SystemID = SystemID;

                SiteResponse response = SiteAccessor.RequestActivation(activationParameters, false);

                switch (response.NextAction)
                {
                    case ResponseAction.Continue:
                        if (!String.IsNullOrEmpty(response.LicenseData))
                        {
                            Mibemex.Licensing.Licensing tmplicensing = new Mibemex.Licensing.Licensing();
                            tmplicensing.LoadLicenseString(response.LicenseData);
                            
                            // make sure that the new license is not the same as the old one
                            if (this.cls_Licensing != tmplicensing)
                            {
                                if (SaveLicense("", response.LicenseData))
                                {
                                    VerifyLicenseInformation();
                                }
                            }
                        }
                        break;
                    case ResponseAction.Deactivate:
                        ExpireLicense();
                        break;
                }
                if (response.ResponseException != null)
                {
                    Mibemex.Dialog.frmError.logException(response.ResponseException);
                }
            }
            catch (Exception e)
            { 
                // log the exception
                Mibemex.Dialog.frmError.logException(e); 
            }
        }            
    }
}
