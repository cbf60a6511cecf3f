/*
 * Starts the desktop application. It installs handlers that send unhandled UI-thread and AppDomain
 * exceptions to one error dialog and pins the culture. It then either shows a notice for a .ited
 * file and exits, or prepares configuration, an optional splash thread, any connection or license
 * file passed as the first argument, and the main form. A background STA thread may check for
 * updates and flag the main form when no notice data arrives. The static splash and main form
 * fields are shared with the error and activation paths, which pick a dialog owner from them, and
 * the clearing event lets other code broadcast to subscribers.
 */
#region Using
using Mibemex;
using Mibemex.DataAccess.Downloader;
using Mibemex.DataAccess.Office;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Licensing;
using Mibemex.Security.Administration;
using Cydario.Licensing;
using System;
using System.Drawing;
using System.Data.Entity.Core;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
#endregion

namespace Cydario
{
	/// <summary>
	/// Summary description for Program.cs.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the listboxApplication.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Attached first so that exceptions from the rest of Main and from later threads reach
			// ExceptionWrapper; ThreadException covers exceptions inside a Windows Forms message
			// loop, and UnhandledException covers the rest.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
			AppDomain.CurrentDomain.UnhandledException += Application_UnhandledException;

            // Values are published in MibemexVariables for other code to read; the size limit is
            // stored as text rather than a number, and the version is the running assembly's
            // four-part version.
            MibemexVariables.SetData<string>("MaxFileSize", "4000");
            MibemexVariables.SetData<string>("mibemexVersion", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

            // Needed for Word windows to display properly. (when word window is displayed, it
            // destroys the regional settings and causes exceptions
            System.Globalization.CultureInfo currCI = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            // The cultures are cloned because the current ones may be read-only, and setting a
            // calendar property on a read-only culture throws; the clones are writable.
            System.Globalization.CultureInfo currUI = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentUICulture.Clone();
            // With TwoDigitYearMax at this year, a two-digit year at or below the current year's
            // last two digits parses into this century, and any larger one parses into the
            // previous century.
            currCI.Calendar.TwoDigitYearMax = DateTime.Now.Year;
            currUI.Calendar.TwoDigitYearMax = DateTime.Now.Year;
            System.Globalization.CultureInfo.CurrentCulture = currCI;
            System.Globalization.CultureInfo.CurrentUICulture = currUI;

            // Needed to fix a bug with Non-US system time formats. (Culture doesn't carry through to threads.)
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = currCI;
            // These defaults apply to threads created afterwards, which includes the splash and
            // update threads started below.
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = currUI;

            /************* PREPARE FOR STARTUP *************/
            // If an Office file is being called, send the user a window showing how to open an Office
            if (args.Length > 0 && args[0].Substring(args[0].LastIndexOf('.')) == ".ited") {
                // The notice form is built in code; besides the two help links and an OK button it
                // has no logic of its own.
                Form pickOption = new Form();
                pickOption.Name = "frmGetUserPreference";
                pickOption.Icon = Properties.Resources.Mibemex_Icon;
                pickOption.Text = "Import/Merge Action Needed";
                pickOption.Size = new Size(400, 200);
                
                Label lblDescription = new Label();
                lblDescription.Text= @"This file is a flat file containing Mibemex export data. To utilize this data, please import it into Mibemex using the directions below.";
                lblDescription.AutoSize = false;
                lblDescription.Size = new Size(380, 50);
                lblDescription.Location = new Point(5, 5);
                pickOption.Controls.Add(lblDescription);

                LinkLabel lnklblHelpLoad = new LinkLabel();
                lnklblHelpLoad.Name = "lnklblShowHelpLoadOffice";
                lnklblHelpLoad.Text = "Help - How to Load an Office";
                lnklblHelpLoad.LinkClicked += lnklblShowHelpLoadOffice_LinkClicked;
                // Controls are stacked from the previous control's bottom edge: the label spans Y
                // 5 to 55, so this link sits at Y 65; with the default 23-pixel label height the
                // merge link lands at 65 + 23 + 5 = 93.
                lnklblHelpLoad.Location = new Point(5, lblDescription.Height + lblDescription.Location.Y + 10);
                lnklblHelpLoad.Width = 300;
                pickOption.Controls.Add(lnklblHelpLoad);

                LinkLabel lnklblHelpMerge = new LinkLabel();
                lnklblHelpMerge.Name = "lnklblShowHelpMergeOffice";
                lnklblHelpMerge.Text = "Help - How to Merge an Office";
                lnklblHelpMerge.LinkClicked += lnklblShowHelpMergeOffice_LinkClicked;
                lnklblHelpMerge.Location = new Point(5,
                   lnklblHelpLoad.Height + lnklblHelpLoad.Location.Y + 5);
                lnklblHelpMerge.Width = 300;
                pickOption.Controls.Add(lnklblHelpMerge);

                Button btnOk = new Button();
                btnOk.Text = "Okay";
                // With the default 75-pixel button width the button sits at X 400 - 75 - 20 = 305,
                // near the right edge, and at Y 93 + 23 + 5 = 121.
                btnOk.Location = new Point(pickOption.Width - btnOk.Width - 20,
                    lnklblHelpMerge.Height + lnklblHelpMerge.Location.Y + 5);
                // Assigning DialogResult lets the button close the modal form without a click
                // handler.
                btnOk.DialogResult = DialogResult.OK;
                pickOption.Controls.Add(btnOk);

                pickOption.ShowDialog();

                // Main returns here, so the configuration, splash and main form are never set up
                // for a .ited file.
                Application.Exit();
                return;
            }

            MibemexConfiguration config = new MibemexConfiguration();
            // Defaults are ensured before the splash is created, as the comment further down
            // requires.
            config.EnsureDefaultsSet();

            //If server variables file exists on Citrix server, set variable and turn off saving of pw
            if (System.IO.File.Exists(mibemexFolder + "serverVariables.cfg"))
            {
                // The choice rests only on whether the file exists; the path is joined by plain
                // concatenation, so it resolves only when mibemexFolder ends with a directory
                // separator.
                MibemexVariables.SetData<bool>("isCitrix", true); 
            }
            else
            {
                MibemexVariables.SetData<bool>("isCitrix", false);
            }
            
            // The following lines must be after all EnsureDefault() method calls
            mysplash = new Splash();
           
            // The splash gets its own message loop on a separate thread so that it can run while
            // Main keeps working; when the setting is not y, mysplash is still constructed but
            // never run.
            if (config.GetValue("ShowSplash", false,false).ToLower() == "y")
            {
                mythread = new System.Threading.Thread(
                    new System.Threading.ThreadStart(() => { Application.Run(mysplash); })
                    );
                mythread.Start();
            }

            // The first argument selects a startup action by extension; other extensions are
            // ignored and startup continues. Both actions run after mysplash exists, which
            // ActivateFile relies on when it closes it.
            if (args.Length > 0)
            {
                string extension = args[0].Substring(args[0].LastIndexOf('.'));
                if (extension == ".tsicn")
                {
                    setConnectionString(args[0]);
                }
                else if (extension == ".tsikey")
                {
                    ActivateFile(args[0]);
                }
            }

            // This second configuration object handles the generated password and the removal of
            // stale keys below.
            MibemexConfiguration universalConfig = new MibemexConfiguration();
            // Set values if they are not already set
            if (universalConfig.GetValue("COMMON_PWD", false, false) == "")
            {
                // The value is 32 hexadecimal digits without hyphens, from the N format of a new
                // GUID, and is generated only when none is stored.
                universalConfig.SetValue("COMMON_PWD", Guid.NewGuid().ToString("N"), false);
                universalConfig.SaveChanges();
            }
            // Published after the empty check, so a first run has the value just saved.
            MibemexVariables.SetData<string>("COMMON_PWD", universalConfig.GetValue("COMMON_PWD", false, false)); //This is reset when Clients clicks restore application button

            // Local and IsServer are removed and saved on every start, so values left by a
            // previous run do not carry into this one.
            universalConfig.DeleteValue("Local");
            universalConfig.DeleteValue("IsServer");
            universalConfig.SaveChanges();

            /************* RUN TIME ITIALIZATIONS *************/

            // load the main form 
            try
            {
                // mainform is assigned before the update thread starts, because that thread calls
                // into it.
                mainform = new frmMain();

                if (config.GetValue("AutomaticUpdates", false, false).ToLower() == "y")
                {
                    // The update check runs off the UI thread so the network request does not hold
                    // up startup; it starts before Application.Run, so it may finish before the
                    // main form is shown.
                    System.Threading.Thread updateThread = new System.Threading.Thread(
                        new System.Threading.ThreadStart(()
                            =>
                            {
                                if (!checkForUpdates())
                                {
                                    // This runs on the worker thread, maybe before the form's handle
                                    // exists: the flag is set under its own lock, without Invoke.
                                    mainform.RaiseProvidedCheckFlag();
                                }
                            })
                        );
                    // STA is required because checkForUpdates may show a confirmation dialog and a
                    // message box from this thread.
                    updateThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    updateThread.Start();
                }

                mainform.StartPosition = FormStartPosition.CenterScreen;
                // Application.Run blocks until the main form closes.
                Application.Run(mainform);

            }
            catch (System.Exception e)
            {
                // Exceptions from building or running the main form that escape the message loop
                // end up here with no sender.
                ExceptionWrapper(null, e);
            }
        }

        /// <summary>
        /// Help link handlers for the .ited notice; each opens a fixed help page.
        /// </summary>
        private static void lnklblShowHelpLoadOffice_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Mibemex.frmHelp.ShowHelp("Load_an_Office.htm");
        }

        private static void lnklblShowHelpMergeOffice_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Mibemex.frmHelp.ShowHelp("Merge_an_Office.htm");
        }

        /// <summary>
        /// Returns true whenever update notice data was received, whether or not the user was asked
        /// or agreed; it returns false when no data arrived or fetching it threw. Only a Yes answer
        /// opens the update page.
        /// </summary>
        private static bool checkForUpdates()
        {
            bool result = false;

            bool update = false;
            clsChangelog changelog = new clsChangelog();
            
            try
            {
                Mibemex.DataAccess.Downloader.ChangeData data = changelog.GetUpdateNotificationData();
                if (data != null)
                {
                    result = true;
                    // A version the user chose to skip still counts as a received notice, so
                    // result stays true and no dialog appears.
                    if (SkipVersion(data.version))
                    {
                        return result;
                    }
                    // The using block disposes the dialog; any answer other than Yes, including
                    // closing it, leaves update false.
                    using (dlgConfirmation dlg = new dlgConfirmation(data))
                    {
                        if (dlg.ShowDialog() == DialogResult.Yes)
                        {
                            update = true;
                        }
                        else
                        {
                            update = false;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                update = false;
                frmError.logException(e);
            }

            if (update)
            {
                string updateLink = "http://updates.example/update";

                try
                {
                    // If starting the page fails, the error is logged and the address is shown so
                    // the user can open it by hand.
                    System.Diagnostics.Process.Start(SystemOpener.StartInfo(updateLink));
                }
                catch (System.Exception e)
                {
                    frmError.logException(e);
                    MessageBox.Show("There was an error loading the update web page."
                                    + Environment.NewLine + "Please go to " + updateLink
                                    + " to retrieve the latest update.");
                }

            }

            return result;
        }

        /// <summary>
        /// Skips a notice when a SkipVersion value is stored in the registry and is the same as or
        /// newer than the offered version; an empty offered version or empty stored value never
        /// skips.
        /// </summary>
        private static bool SkipVersion(string newVersion)
        {
            bool skip = false;

            if (!string.IsNullOrEmpty(newVersion))
            {
                string skipVersion = Mibemex.DataAccess.Registry.Registry.GetKeyValue(@"Software\Mibemex\Office", "SkipVersion");

                if (!string.IsNullOrEmpty(skipVersion))
                {
                    // For example, stored 2.5.0 against offered 2.4.9 compares 2 = 2, then 5 > 4,
                    // giving 1, so the notice is skipped; offered 2.6.0 gives -1 and the notice is
                    // shown.
                    if (CompareVersions(skipVersion, newVersion) >= 0)
                    {
                        skip = true;
                    }
                }

            }

            return skip;
        }

        /// <summary>
        /// Returns 0 for equal versions, 1 when skipVersion is newer and -1 when it is older;
        /// identical strings return 0 before any parsing, so even non-numeric ones match.
        /// </summary>
        private static int CompareVersions(string skipVersion, string newVersion)
        {
            try
            {
                if (skipVersion == newVersion)
                {
                    return 0;
                }
                var skips = skipVersion.Split('.').Select(i => int.Parse(i)).ToArray();
                var news = newVersion.Split('.').Select(i => int.Parse(i)).ToArray();

                int skipLength = skips.Count();
                int newLength = news.Count();

                // Versions with different part counts are not compared part by part: 2.4 against
                // 2.4.1 gives -1, so the notice is not skipped.
                if (skipLength != newLength)
                {
                    return -1;
                }

                // Parts are compared as integers, so 2.10 counts as newer than 2.9, and the first
                // differing part decides.
                for (int i = 0; i < newLength; i++)
                {
                    if (skips[i] != news[i])
                    {
                        return skips[i] < news[i] ? -1 : 1;
                    }
                }

                return 0;
            }
            catch
            {
                // A part that is not an integer or does not fit in an int makes parsing throw,
                // which lands here and counts as older, so the notice is shown.
                return -1;
            }
        }

        /// <summary>
        /// The delegate and its list used for abstract methods.
        /// </summary>
        public delegate void clearData();
        private delegate void closeForm();

        /// <summary>
        /// Thread running the splash's message loop; it is set only when the ShowSplash setting is
        /// y.
        /// </summary>
        public static System.Threading.Thread mythread;
        /// <summary>
        /// Shared with ExceptionWrapper, which prefers it as the error dialog's owner while it is
        /// not disposed, and with ActivateFile, which closes it.
        /// </summary>
        public static Splash mysplash;
        /// <summary>
        /// Captured from MibemexVariables.MibemexDirectory during type initialisation and not
        /// re-read afterwards.
        /// </summary>
        public static string mibemexFolder = Mibemex.MibemexVariables.MibemexDirectory;
        public static bool isRunning = false;
        /// <summary>
        /// Null until Main creates it; ExceptionWrapper uses it as the dialog owner when no live
        /// splash exists.
        /// </summary>
        static frmMain mainform;

        /// <summary>
        /// The bind that calls all the methods assigned to it.
        /// </summary>
        public static event clearData clearing;

        /// <summary>
        /// Method that gets the event and calls it when needed.
        /// </summary>
        public static void callClear()
        {
            // The null check avoids invoking an event with no subscribers; handlers run in
            // subscription order, and one that throws stops the rest.
            if (clearing != null)
                clearing(); // get the call from the senders, and broadcast the new event
        }

        /// <summary>
        /// Method that removes a delegate from the clearing event.
        /// </summary>
        public static void clearDelegate(clearData del)
        {

            // Removing a delegate that was never added leaves the event unchanged.
            clearing -= del;
        }

        /// <summary>
        /// Shows one error dialog for an exception. An EntityException, or a type derived directly
        /// from it, is treated as a connection problem and narrowed down by checking the network
        /// adapter and an outbound connection; other exceptions get a generic dialog with the
        /// message in its reason.
        /// </summary>
        static void ExceptionWrapper(object sender, Exception e)
        {
            try
            {
                DialogInfo dInfo = new DialogInfo();
                
                dInfo.DlgType = DialogType.Exception;
                dInfo.DlgTitle = "Mibemex";
                dInfo.DlgButtons = DialogButtons.OK;

                using (frmError err = new frmError(dInfo))
                {
                    // Only the exact type or a direct subclass matches; a type two levels below
                    // EntityException falls to the generic branch.
                    if (e.GetType() == typeof(System.Data.Entity.Core.EntityException) ||
                        e.GetType().BaseType == typeof(System.Data.Entity.Core.EntityException))
                    {
                        // GetIsNetworkAvailable reports whether any network interface is up, so
                        // this branch means there is no usable adapter at all.
                        if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                        {
                            dInfo.DlgReason = "Office";
                            dInfo.DlgMessage = "The network cable is unplugged. Please plug it in and restart Mibemex.";
                            err.e = e;

                            // The owner is the splash while it is not disposed, otherwise the main
                            // form, which is still null if the failure happened before it was
                            // created.
                            if (mysplash != null && !mysplash.IsDisposed)
                            {
                                err.ShowDialog(mysplash);
                            }
                            else
                            {
                                err.ShowDialog(mainform);
                            }
                        }
                        else
                        {
                            // Reached when an adapter is up; a failed outbound test connection
                            // selects the no-internet message.
                            if (!IHaveInternet())
                            {
                                dInfo.DlgReason = "Office";
                                dInfo.DlgMessage = "You do not have a working internet connection. Please contact your IT department and restart Mibemex when the issue is resolved.";
                                err.e = e;

                                if (mysplash != null && !mysplash.IsDisposed)
                                {
                                    err.ShowDialog(mysplash);
                                }
                                else
                                {
                                    err.ShowDialog(mainform);
                                }
                                
                                // Returning inside the using block still disposes the dialog.
                                return;
                            }

                            dInfo.DlgReason = "Office";
                            dInfo.DlgMessage = "The connection to the Office was broken. Please contact your IT department.";
                            err.e = e;
                            // Reached when both checks pass, so the failure is reported as a
                            // broken Office connection; this dialog is shown without an owner.
                            err.ShowDialog();
                        }
                    }
                    else
                    {
                        dInfo.DlgReason = "Unhandled Exception (" + e.Message + ")";
                        dInfo.DlgMessage = "If you continue having this issue, please contact 1-800-555-0100.";
                        err.e = e;
                        
                        if (mysplash != null && !mysplash.IsDisposed)
                        {
                            err.ShowDialog(mysplash);
                        }
                        else
                        {
                            err.ShowDialog(mainform);
                        }
                        
                    }

                    
                }
            }
            catch (Exception ex)
            {

                // Any failure while showing the dialog is only written to the console, so it does
                // not raise a further exception from these handlers.
                Console.Write(ex.ToString());
            }

        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            ExceptionWrapper(sender, e.Exception);
        }

        static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The AppDomain reports the exception as an object, which is cast to Exception before
            // being shown.
            ExceptionWrapper(sender, (Exception)e.ExceptionObject);
        }

        private static bool IHaveInternet()
        {
            // Tests connectivity by opening an IPv4 TCP connection to a public web host on port
            // 80; any failure to connect, including name resolution, returns false. Connect blocks
            // until it succeeds or times out, so this can delay the error dialog.
            Socket internetSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                internetSocket.Connect("google.com", 80);
            }
            catch
            {
                return false;
            }

            return true;
        }

        private static void setConnectionString(string path)
        {
            var config = new MibemexConfiguration();
            // Marks the session as not a server in MibemexVariables before loading the connection
            // settings from the given file.
            MibemexVariables.SetData<bool>("IsServer", false);
            clsAdministrationXML.LoadConnectionFromFile(path,false,false,null);
        }
        /// <summary>
        /// Saves and verifies the license key file at path, then shows one result dialog: success
        /// with the days left, expiry, or the recorded activation errors. Nothing is shown when
        /// neither a result nor an error was recorded, for example when SaveLicense returns false
        /// with an empty error list; an exception is only logged.
        /// </summary>
        private static void ActivateFile(string path)
        {
            bool runAfter = false;
            bool forceClose = false;
            var di = new DialogInfo();
            di.DlgButtons = DialogButtons.OK;
            var dlg = new clsActivation();

            try
            {
                if (dlg.SaveLicense(path, (string[])null, true))
                {
                    dlg.VerifyLicenseInformation();
                    if (!dlg.Active)
                    {
                        di.DlgTitle = "Activation Unsuccessful";
                        di.DlgType = DialogType.Error;
                        di.DlgReason = "Mibemex could not be activated";
                        di.DlgMessage = "The key file is expired.";
                        runAfter = true;
                        // forceClose marks an expiry result so that the finally block keeps it
                        // instead of replacing it with the error list.
                        forceClose = true;
                    }
                    else
                    {
                        var expiration = DateTime.Parse(dlg.cls_Licensing.getMibemexExpiration());
                        // Days counts whole days from today to the expiration: an expiration ten
                        // days ahead gives 10, today gives 0 and still succeeds, and yesterday
                        // gives -1, which is treated as expired.
                        var days = (expiration.Subtract(DateTime.Today)).Days;

                        if (days >= 0)
                        {
                            di.DlgTitle = "Activation Successful";
                            di.DlgType = DialogType.Success;
                            di.DlgReason = "Mibemex was activated successfully";
                            di.DlgMessage = string.Format("Expiration Date: {0}\n" +
                                            "Days Remaining: {1}", expiration.ToShortDateString(), days);
                            runAfter = true;
                        }
                        else
                        {
                            di.DlgTitle = "Activation Unsuccessful";
                            di.DlgType = DialogType.Error;
                            di.DlgReason = "Mibemex could not be activated";
                            di.DlgMessage = "The key file is expired.";
                            runAfter = true;
                            forceClose = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                frmError.logException(e);
            }
            finally
            {
                // Recorded activation errors replace a success message and also apply when
                // SaveLicense failed or threw; only an expiry result is kept as it is.
                if (!forceClose && dlg.activationErrors.Any())
                {
                    runAfter = true;
                    di.DlgType = DialogType.Exception;
                    di.DlgTitle = "Activation Unsuccessful";
                    // One error shows its own message; several are joined by GetActivationErrors.
                    if (dlg.activationErrors.Count == 1)
                    {
                        di.DlgReason = "An error occurred while activating Mibemex";
                        di.DlgMessage = dlg.activationErrors.First().message;
                    }
                    else
                    {
                        di.DlgReason = "The following errors occurred while activating Mibemex:";
                        di.DlgMessage = dlg.GetActivationErrors();
                    }
                }
            }

            if (runAfter)
            {
                // The splash is closed before the result dialog is shown; Main creates mysplash
                // before calling this method, so it is not null here.
                mysplash.closeForm();
                using (frmError err = new frmError(di))
                {
                    err.ShowDialog();
                }
            }
        }
    }
}
