/*
 * Runs the login dialog. Load first loads the saved database connection, then fills the
 * recent-connection menu and the user list, and picks a login tab. OK logs in one of two ways: a
 * Mibemex user with a password, or the current Windows user. It passes that user to the shared
 * LoginManager and then opens frmOffices so an office can be chosen. The connection settings live
 * in MibemexVariables global keys such as IsValidConnection and OfficePath, so every connection
 * handler saves a snapshot, switches, reloads and reverts on failure. A lock source can cover the
 * form with the Redacted panel until the current user unlocks it.
 */
using Mibemex;
using Mibemex.Dialog;
using Cydario.Properties;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Versioning;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Encryption;
using Mibemex.Security;
using Mibemex.Security.Administration;
using Mibemex.Security.Office_Login;
using Mibemex.UIControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using static Mibemex.frmHelp;
using Timer = System.Timers.Timer;

namespace Cydario.User_Login
{
    public partial class frmUserLogin : Form, iLockable
    {
        public delegate void closeForm();

        /// <summary>
        /// Called once from the Shown handler. Any exception it throws is logged rather than
        /// rethrown, and a null value means nothing runs.
        /// </summary>
        public closeForm myCloser;

        /// <summary>
        /// Each LoadUsers call creates a new one to load the saved connection, and tsmiSelect_Click
        /// creates one if none exists yet. Both the no-argument ResetConnection and the file-load
        /// failure path use whichever instance is current.
        /// </summary>
        private clsAdministrationXML cls_Administration;

        /// <summary>
        /// Set only by the splash constructor. Each caller sets splashOpen to false after invoking
        /// it, so later steps may show the working image again.
        /// </summary>
        private CloseSplash closeSplash;
        /// <summary>
        /// True for every constructor except the one that takes _UseOfficeLogin. When false, Load
        /// hides and disables the Options menu, LoadUsers fixes the user combo to str_UserID, and a
        /// successful OK sets DialogResult.OK without opening the office dialog.
        /// </summary>
        private bool bool_UseOfficeLogin = false;

        /// <summary>
        /// Used by LoadUsers only when office login is off: the combo's SelectedValue is set to it
        /// and the combo is disabled. It is null for every constructor except the one that takes
        /// _UserID.
        /// </summary>
        private string str_UserID = null;


        /// <summary>
        /// Set to the attempted user as soon as AttemptLogin returns. It is cleared on a failed
        /// password, on a connection error, or when the office dialog closes without an office
        /// being chosen. FormClosing reads it to decide whether to warn that the program will
        /// close.
        /// </summary>
        public iLoginUser LoggedInUser = null;

        /// <summary>
        /// Filled from frmOffices when that dialog returns OK. The re-login constructor seeds it
        /// with the office already in use. FormClosing uses it first when restoring a session on
        /// Cancel.
        /// </summary>
        public clsOfficesData SelectedOffice = null;


        /// <summary>
        /// Holds the office of a session that is already running. When it is non-null, changing or
        /// loading a connection asks for a restart and ends the dialog with Abort. Closing without
        /// logging in back after a login change also prompts before exit.
        /// </summary>
        private clsOfficesData CurrentOffice;
        private iLoginUser CurrentUser;
        /// <summary>
        /// Timers from the main form. They are handed on to frmOffices and frmAdmin, and the idle
        /// timer is stopped after an office login in the splash case.
        /// </summary>
        private Timer frm_Main_PollTimer, frm_Main_IdleTimer;
        /// <summary>
        /// Set only by the constructor that takes an office and a user. In every other case it
        /// stays null, so any successful login counts as a changed user.
        /// </summary>
        private string oldUserID;
        /// <summary>
        /// Created once in Load. LoadUsers and LoadAllUsers call it without null checks, so Load
        /// must run before them.
        /// </summary>
        private clsLoadingImage cls_LoadingImage;
        public Screen CurrentScreen;
        private frmMain MainForm;

        /// <summary>
        /// UserID value of the fixed second row in the user table. Selecting that row opens the
        /// administrator panel to add a user instead of choosing a login.
        /// </summary>
        private const string ADD_NEW_USER_ITEM = "- - - - - - - - - - Add New User - - - - - - - - - -";

        /// <summary>
        /// Maps the decrypted OfficePath of each saved server connection to its clsConnection. A
        /// later row with the same path replaces an earlier one. GetConnections rebuilds it on
        /// every call.
        /// </summary>
        private Hashtable ht_Connections;

        /// <summary>
        /// Set when a child dialog or the unlock dialog asks the whole program to exit. It always
        /// comes together with DialogResult.Abort.
        /// </summary>
        public bool ShouldExit;

        public event UserDataChange OnUserDataChanged;

        /// <summary>
        /// Reads and writes the field on MainForm, so this form, the main form and any later login
        /// dialog share one manager. MainForm must be non-null before any code touches this
        /// property.
        /// </summary>
        private LoginManager loginManager { get => MainForm.loginManager; set => MainForm.loginManager = value; }
        /// <summary>
        /// Office-login constructor with no splash and no timers. The lock source is subscribed
        /// only when one is given.
        /// </summary>
        public frmUserLogin(frmMain mainForm, iLockable lockSource=null)
        {
            InitializeComponent();
            MainForm = mainForm;
            if(lockSource != null)
            {
                LockSource = lockSource;
            }
            bool_UseOfficeLogin = true;

            SetTitle();

        }
        /// <summary>
        /// Startup constructor. splashOpen stops LoadWindowsUser from showing the working image
        /// over the splash. doNotRunTimer makes bttnOK_Click unlock the form, stop the idle timer
        /// and clear the password after the office dialog closes.
        /// </summary>
        public frmUserLogin(frmMain mainForm, CloseSplash SplashCloser, iLockable lockSource=null,Timer pollTimer = null,Timer idleTimer=null)
        {
            InitializeComponent();
            MainForm = mainForm;
            LockSource = lockSource;
            bool_UseOfficeLogin = true;
            closeSplash = SplashCloser;
            splashOpen = true;
            if (pollTimer != null)
            {
                frm_Main_PollTimer = pollTimer;
            }
            if(idleTimer != null)
            {
                frm_Main_IdleTimer = idleTimer;

            }
            doNotRunTimer = true;
            SetTitle();
        }
        /// <summary>
        /// Re-login constructor for a known user. Unlike the others it keeps the caller's
        /// office-login choice and seeds CurrentUser and SelectedOffice from the running session.
        /// </summary>
        public frmUserLogin(frmMain mainForm, bool _UseOfficeLogin, string _UserID, iLoginUser User, clsOfficesData currentlyLoggedInOffice,iLockable lockSource = null, Timer pollTimer=null, Timer idleTimer= null)
        {
            InitializeComponent();
            MainForm = mainForm;
            LockSource = lockSource;
            if (_UserID == null)
            {
                // A null user ID removes the first tab (Mibemex Login), leaving only Windows
                // Login. Any other value removes the Windows tab. Once a tab is gone,
                // SelectUserType no longer picks a tab, because it acts only when both are
                // present.
                tabcLoginType.TabPages.Remove(tabcLoginType.TabPages[0]);

            }
            else
            {
                tabcLoginType.TabPages.Remove(tabcLoginType.TabPages[1]);

            }
            bool_UseOfficeLogin = _UseOfficeLogin;
            str_UserID = _UserID;
            CurrentUser = User;
            SelectedOffice = currentlyLoggedInOffice;
            if (pollTimer != null)
            {
                frm_Main_PollTimer = pollTimer;
            }
            if (idleTimer != null)
            {
                frm_Main_IdleTimer = idleTimer;

            }
            SetTitle();
        }

        /// <summary>
        /// Appends the stored version to the designer title. For a stored version string v, the
        /// title becomes "Login - Mibemex v". Each constructor calls it exactly once, after
        /// InitializeComponent.
        /// </summary>
        private void SetTitle()
        {
            Text += " - Mibemex " + MibemexVariables.GetData<string>("mibemexVersion");
        }

        /// <summary>
        /// Constructor for switching users during a session. It reads User.UserID right away, so
        /// User must be non-null. The saved ID later decides whether the login has changed.
        /// </summary>
        public frmUserLogin(frmMain mainForm, clsOfficesData Office, iLoginUser User, iLockable lockSource = null, Timer pollTimer = null,Timer idleTimer=null)
        {
            InitializeComponent();
            MainForm = mainForm;
            LockSource = lockSource;
            bool_UseOfficeLogin = true;
            CurrentOffice = Office;
            CurrentUser = User;
            oldUserID = User.UserID;
            if (pollTimer != null)
            {
                frm_Main_PollTimer = pollTimer;
            }
            if (idleTimer != null)
            {
                frm_Main_IdleTimer = idleTimer;

            }
            SetTitle();
        }

        /// <summary>
        /// Forwards data-change events from the administrator panel and from frmOffices to this
        /// form's own onDataChange subscribers. Nothing happens when there are none.
        /// </summary>
        private void HandleDataChange(object sender, DataChangeEventArg e)
        {
            
                if(onDataChange != null)
                {
                    onDataChange(sender, e);
                }

        }
        public delegate void UserDataChange();


        /// <summary>
        /// Startup order: create the working image, load the connection and users, hide connection
        /// menus according to mode and product, record the original connection, close the splash,
        /// then set the OK state.
        /// </summary>
        private void frmUserLogin_Load(object sender, EventArgs e)
        {

            // Must exist before LoadUsers, because LoadAllUsers shows and closes the working image
            // through it.
            if (cls_LoadingImage == null)
            {
                cls_LoadingImage = new clsLoadingImage(this);
            }


            // LoadUsers throws when the connection cannot be loaded or reverted. The catch
            // disables OK and, if isValidConnection is unset or false, opens the administrator
            // panel with openConnectionSettings set so it starts on connection settings.
            try
            {
                LoadUsers();
                // Built only after LoadUsers succeeds. If it is still null, bttnOK_Click creates
                // one and marks the connection as changed.
                cls_Users = new Users();

                SetOKEnabled();
                
            }
            catch
            {
                bttnOK.Enabled = false;
                if(!MibemexVariables.TryGetData<bool>("isValidConnection",out var isValid) || !isValid)
                {
                    openConnectionSettings = true;
                    // PerformClick runs administratorPanelToolStripMenuItem_Click synchronously.
                    // The flag is cleared once it returns, so a later manual open of the panel
                    // starts on its usual page.
                    administratorPanelToolStripMenuItem.PerformClick();
                    openConnectionSettings = false;
                }
            }

            // In single-user mode every Options entry is hidden or disabled, so the connection
            // cannot be changed from here.
            if (bool_UseOfficeLogin == false)
            {
                connectionToolStripMenuItem.Visible = false;
                connectionToolStripMenuItem.Enabled = false;
                foreach (var item in connectionToolStripMenuItem.DropDownItems)
                {
                    if (item is ToolStripItem tsmi) tsmi.Enabled = false;
                }
            }

            // OriginalConnection keeps the OfficePath that was current at load. The no-argument
            // ResetConnection uses it as the key into ht_Connections. IsConnectionChanged starts
            // false and is set later by tsmiSelect_Click or bttnOK_Click.
            MibemexVariables.SetData<string>("OriginalConnection", MibemexVariables.GetData<string>("OfficePath"));
            MibemexVariables.SetData<bool>("IsConnectionChanged", false);

            // Only outside a running session: for ProductID "1" the Database submenu and the
            // separator above it are hidden. Any other value shows them.
            if (CurrentOffice == null)
            {
                if (MibemexVariables.DataExists("ProductID"))
                {
                    recentConnectionsToolStripMenuItem.Visible = (MibemexVariables.GetData<string>("ProductID") != "1");
                    toolStripMenuItem2.Visible = (MibemexVariables.GetData<string>("ProductID") != "1");
                }

            }

            // The splash may already have been closed by LoadUsers or LoadAllUsers. This call
            // covers the path where neither showed a dialog.
            if (closeSplash != null)
            {
                closeSplash();
                splashOpen = false;
            }

            // Runs again after the menu setup, so OK reflects the final tab and connection state.
            // Activate brings the dialog forward once the splash is gone.
            SetOKEnabled();
            Activate();
            
        }

        /// <summary>
        /// On a loaded connection it rebuilds the connection menu, binds the users, pins the user
        /// in single-user mode and marks the current connection. On failure it follows one of three
        /// paths: revert to oldValidConnection and throw, wipe all connection globals and throw
        /// after a dialog, or revert to the oldConnection field and warn without throwing.
        /// SelectUserType runs only when nothing was thrown.
        /// </summary>
        private void LoadUsers(clsConnection oldValidConnection = null)
        {
            cls_Administration = new clsAdministrationXML(this);
            // The oldConnection field is the snapshot that tsmiSelect_Click takes before it
            // switches. It is null on a first load.
            if (cls_Administration.LoadConnection(oldConnection, false, this))
            {

                // The menu has to be rebuilt first, because MarkCurrentConnection walks the menu
                // items built here.
                GetConnections();
                LoadAllUsers();
                
                // SelectedValue matches the UserID column because LoadAllUsers sets ValueMember to
                // it.
                if (!bool_UseOfficeLogin)
                {
                    cbxUsers.SelectedValue = str_UserID;
                    cbxUsers.Enabled = false;
                }
                MarkCurrentConnection();
            }
            else
            {
                // Rebuilt on failure as well, so the user can still pick another saved connection
                // from the Database menu.
                GetConnections();
                // Taken when no earlier connection path exists, or when IsValidConnection is
                // false. A stored connection that is valid but cannot be loaded right now goes to
                // the else branch instead.
                if (oldConnection?.OfficePath == null || !MibemexVariables.GetData<bool>("IsValidConnection"))
                {
                    tsmiConnectionInformation.Visible = false; // an invalid connection is present. Connection info should be hidden.
                    if (oldValidConnection != null)
                    {
                        closeSplash?.Invoke();
                        splashOpen = false;
                        ResetConnection(oldValidConnection);

                        cls_LoadingImage.CloseWorkingImage();
                        
                        MessageBox.Show(this, "The selected connection is not valid. If you would like to change your connection, please load a connection or go to " + "Options >> Administrator Panel >> File >> Connection Settings.", "Invalid Connection");
                        // Callers such as frmUserLogin_Load and the menu handlers catch this plain
                        // exception and disable OK.
                        throw new Exception();
                    }

                    
                    // Every connection global is blanked and IsValidConnection is set false, so
                    // later code cannot use half of a broken connection.
                    MibemexVariables.SetData<bool>("IsWindowsAuthentication", false);
                    MibemexVariables.SetData<string>("OfficePath", "");
                    MibemexVariables.SetData<string>("OfficeDatabase", "");
                    MibemexVariables.SetData<string>("OfficeUsername", "");
                    MibemexVariables.SetData<string>("OfficePassword", "");
                    MibemexVariables.SetData<string>("ProvidedPath", "");
                    MibemexVariables.SetData<string>("ProvidedDatabase", "");
                    MibemexVariables.SetData<string>("ProvidedUsername", "");
                    MibemexVariables.SetData<string>("ProvidedPassword", "");

                    MibemexVariables.SetData<bool>("IsValidConnection", false);


                    closeSplash?.Invoke();
                    splashOpen = false;

                    cls_LoadingImage.CloseWorkingImage();
                    // The dialog type points the user to the administrator panel. Load's catch
                    // then opens that panel if the connection is still invalid.
                    frmError frmConnectionErr = new frmError(new DialogInfo()
                    {
                        DlgTitle = "No Database Connection",
                        DlgReason = "Mibemex is not currently connected to a database.",
                        DlgMessage = "Please click the OK button to continue to the connection settings dialog.\nContact your server administrator if you do not know what settings to enter.",
                        DlgType = DialogType.AdministratorPanel,
                        DlgButtons = DialogButtons.OK
                        
                    })
                    { ShowInTaskbar=true };
                    frmConnectionErr.ShowDialog(this);
                    // Clears the combo so no user row stays from a previous connection.
                    cbxUsers.DataSource = null;
                    throw new Exception();
                }
                else
                {


                    // The stored connection was marked valid but failed now. The form goes back to
                    // the snapshot, if there is one, warns the user, and keeps running without
                    // throwing.
                    closeSplash?.Invoke();
                    splashOpen = false;



                    if (oldConnection != null)
                    {
                        ResetConnection(oldConnection);
                    }

                    cls_LoadingImage.CloseWorkingImage();
                    MessageBox.Show(this, "The current connection is invalid. If you would like to change your connection, please load a connection or go to " + "Options >> Administrator Panel >> File >> Connection Settings.", "Invalid Connection");

                }
            }

            // Connection information is offered only when IsValidConnection both exists and is
            // true.
            tsmiConnectionInformation.Visible = MibemexVariables.DataExists("IsValidConnection") && MibemexVariables.GetData<bool>("IsValidConnection");
            // Picks the starting tab only after the connection is set, because SelectUserType
            // queries the office database.
            SelectUserType();
        }

        private void SelectUserType()
        {
            // Setting SelectedIndex raises tabcLoginType_SelectedIndexChanged when the index
            // changes. Choosing the Windows tab there can load the Windows user right away.
            if(tabcLoginType.TabCount == 2)
            {
                var officeDatabase = new OfficeDatabase();

                // The tab chosen at start follows the database's Windows-login setting: 1 is
                // Windows Login and 0 is Mibemex Login.
                tabcLoginType.SelectedIndex = officeDatabase.GetADUserUsed() ? 1 : 0;
            }
        }
        #region Windows Authentication


        /// <summary>
        /// Finds the current Windows user and, under some conditions, detects and stores the user's
        /// first and last name. It then sets AD_User and clears NeedADUpdate. On failure it sets
        /// AD_User to null and returns false, showing an error dialog unless silent is true. The
        /// finally block runs after every return, so OK is always refreshed.
        /// </summary>
        private bool LoadWindowsUser(bool silent = false)
        {

            // The working image is not shown while the splash is still open.
            if (!splashOpen)
            {
                cls_LoadingImage?.ShowWorkingImage(false);
            }
            try
            {
                clsADUserAccess clsADAcc = new clsADUserAccess();

                ADUser foundADUser = clsADAcc.GetCurrentUser();
                // Name detection runs when no name has been saved yet, or when automatic naming is
                // on and the machine is connected to and on the domain.
                if (!foundADUser.NameSaved || (foundADUser.AutoName && clsADUserAccess.IsDomainConnected && clsADUserAccess.OnDomain) )
                {
                    // If detection fails, the detected values are kept for this session only.
                    // NameSaved is set false, so SetWindowsUserName will later ask the user to
                    // confirm them.
                    if (!foundADUser.DetectName(out string foundFirst, out string foundLast, !foundADUser.NameSet))
                    {
                        foundADUser.FirstName = foundFirst;
                        foundADUser.LastName = foundLast;
                        foundADUser.NameSaved = false;
                        AD_User = foundADUser;
                        NeedADUpdate = false;
                        return true;
                    }
                    else if (foundADUser.FirstName != foundFirst || foundADUser.LastName != foundLast)
                    {
                        foundADUser.FirstName = foundFirst;
                        foundADUser.LastName = foundLast;
                        clsADAcc.SaveUserName(foundADUser);
                        foundADUser.NameSaved = true;
                        AD_User = foundADUser;
                        NeedADUpdate = false;
                        return true;
                    }
                }

                // Reached when no detection was needed, or when the detected name matched.
                AD_User = foundADUser;
                NeedADUpdate = false;
                return true;
            }
            catch (Exception e)
            {
                // The silent path only logs, so a caller can try without a dialog appearing.
                if (silent)
                {
                    frmError.logException(e);
                    AD_User = null;
                    return false;
                }
                DialogInfo errorInfo = new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.System_Error,
                    DlgTitle = "User Load Error",
                    DlgReason = "The Windows user data could not be loaded.",
                    DlgMessage = e.Message
                };

                // The working image is closed before the modal error, so the error is not hidden
                // behind it.
                using (frmError Err = new frmError(errorInfo))
                {
                    Err.e = e;
                    cls_LoadingImage?.CloseWorkingImage();
                    Err.ShowDialog(this);
                    AD_User = null;
                    return false;

                }
            }
            finally
            {
                // Runs after both the success and failure returns, so the OK state follows the new
                // AD_User.
                SetOKEnabled();
                cls_LoadingImage?.CloseWorkingImage();
            }





        }
        /// <summary>
        /// Returns true when the Windows user's name is already saved. Otherwise it shows a confirm
        /// dialog; on OK it saves the edited names, marks them saved, fills txtADUser and returns
        /// true. Cancel, or no Windows user at all, returns false, and bttnOK_Click then stops.
        /// </summary>
        public bool SetWindowsUserName()
        {
            
            bool success = false;
            if (AD_User != null)
            {
                if (AD_User.NameSaved)
                {
                    return true;
                }
                using (frmNameConfirm confirmDialog = new frmNameConfirm(AD_User.FirstName, AD_User.LastName))
                {

                    // The splash is closed before the modal dialog so it cannot cover it.
                    if (closeSplash != null)
                    {
                        closeSplash();
                        splashOpen = false;
                    }
                    cls_LoadingImage?.CloseWorkingImage();
                    confirmDialog.StartPosition = FormStartPosition.CenterParent;
                    if (confirmDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        AD_User.FirstName = confirmDialog.FirstName;
                        AD_User.LastName = confirmDialog.LastName;
                        clsADUserAccess clsADAcc = new clsADUserAccess();
                        clsADAcc.SaveUserName(AD_User);
                        AD_User.NameSaved = true;
                        // Shows the account name after saving, because the tab handler may not
                        // have run since the name was confirmed.
                        txtADUser.Text = AD_User.UserName;
                        return true;
                    }
                    return false;

                }
            }
            return success;
        }

        #endregion


        /// <summary>
        /// Builds the user table with two fixed rows: a blank row, and the Add New User row keyed
        /// by ADD_NEW_USER_ITEM. Both have a null Data value, which bttnOK_Click uses to reject
        /// them. LoadAllUsers appends real users after these rows.
        /// </summary>
        private DataTable InitializeUserDataTable()
        {
            DataTable dataTable = new DataTable
            {
                Columns =
        {
            new DataColumn("UserID", typeof(string)),
            new DataColumn("UserName", typeof(string)),
            new DataColumn("Data", typeof(clsUsersData)),
        }
            };
            DataRow dataRow = dataTable.NewRow();
            dataRow["UserID"] = "";
            dataRow["UserName"] = "";
            dataRow["Data"] = null;

            dataTable.Rows.Add(dataRow);

            dataRow = dataTable.NewRow();
            dataRow["UserID"] = ADD_NEW_USER_ITEM;
            dataRow["UserName"] = "--Add New User--";
            dataRow["Data"] = null;

            dataTable.Rows.Add(dataRow);
            return dataTable;
        }

        /// <summary>
        /// Binds non-archived users from the current connection to the combo and preselects the
        /// last user stored in the registry. It marks the connection valid and returns true. On
        /// failure it binds the table with only the two fixed rows, marks the connection invalid,
        /// disables OK and shows a dialog. On a versioning error, answering Yes runs the database
        /// script and retries once with isRetry set.
        /// </summary>
        public bool LoadAllUsers(bool isRetry = false)
        {

            bool success = false;
            if (closeSplash == null)
            {
                cls_LoadingImage.ShowWorkingImage(false);           //Since serious connection issues can occur in this method, I felt better adding it here.
            }
            DataTable dataTable = InitializeUserDataTable();

            try
            {
                // With no providedPath value, or an empty one, EmptyConnectionException is thrown
                // and handled in its own catch below.
                if (!MibemexVariables.DataExists("providedPath") || MibemexVariables.GetData<string>("providedPath") == "")
                {
                    throw new EmptyConnectionException("No data connection");
                }

                Users UserData = new Users();
                // The shared manager is created on first use. Later connection changes call
                // LoadNewConnection on it rather than replacing it.
                if (loginManager == null)
                {
                    loginManager = new LoginManager(null, null, UserData, null);
                }
                // Archived users are dropped here, and the loop below checks Archive again.
                var users = UserData.GetUsers().Where(UD => !UD.Archive);



                // Stays null unless the current user is a Mibemex user. For a Windows user no row
                // matches, so no office list is replaced.
                string loggedinUserID = null;
                if(CurrentUser !=null && CurrentUser.IsMibemexUser)
                {
                    loggedinUserID = CurrentUser.UserID;
                }
                // When looking for a live offices connection from login, it uses data from the loaded user. 
                // If the user is switched and closed, then the loaded user clsUsersData is replaced
                // to prevent issues with validation when opening the PCV or from the users tab on the administrator panel
                // the user being currently loaded must remain the same as the live offices connection above.
                foreach (var user in users)
                {
                    if (!user.Archive)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        dataRow["UserID"] = user.UserID;
                        // The display text is LastName, then a comma and a space, then FirstName.
                        dataRow["UserName"] = user.LastName + ", " + user.FirstName;
                        dataRow["Data"] = user;

                        dataTable.Rows.Add(dataRow);

                        if(user.UserID == loggedinUserID)
                        {
                            CurrentUser.ReplaceUserOffices(user);
                        }
                    }
                }

                // DisplayMember and ValueMember are set before DataSource, so binding uses the
                // UserName text and the UserID value from the start.
                cbxUsers.DisplayMember = "UserName";
                cbxUsers.ValueMember = "UserID";
                cbxUsers.DataSource = dataTable;
                var officeDatabase = new OfficeDatabase();
                try
                {
                    // First throws when no row has the stored ID, including when none is stored.
                    // The catch then leaves nothing selected. On a match, focus goes to the
                    // password box. The local str_UserID hides the field of the same name.
                    string str_UserID = officeDatabase.GetLastUserFromRegistry();
                    cbxUsers.SelectedItem = cbxUsers.Items.Cast<DataRowView>().Where(o => o["UserID"].ToString() == str_UserID).First();
                    txtPassword.Select();
                }
                catch
                {
                    cbxUsers.SelectedIndex = -1;
                    cbxUsers.SelectedItem = null;
                }

                MibemexVariables.SetData<bool>("IsValidConnection", true);

                SetOKEnabled();
                success = true;
                return success;
            }
            catch (mibemexException iE)
            {
                cls_LoadingImage.CloseWorkingImage(); //closing the working image since the connection is in a state that it cannot async. This is only a problem in the event the connection is already active and something else is connected to it.
                MibemexVariables.SetData<bool>("IsValidConnection", false);
                bttnOK.Enabled = false;
                

                // GenerateVersioningErrorMessage builds the dialog from the exception. isRetry is
                // passed through so a second attempt can be reported as one.
                frmError FrmError = Versioning.GenerateVersioningErrorMessage(iE, "", "", isRetry);
                cbxUsers.DisplayMember = "UserName";
                cbxUsers.ValueMember = "UserID";
                cbxUsers.DataSource = dataTable;

                if (closeSplash != null)
                {
                    closeSplash();
                    splashOpen = false;
                }


                // A Yes answer runs the database script, and only if it succeeds does the method
                // call itself again with isRetry set to true. Any other outcome returns false.
                if (FrmError.ShowDialog(this) == DialogResult.Yes)
                {
                    if (Versioning.RunDatabaseScript( true, out bool finalResult))
                    {
                        return LoadAllUsers(true);
                    }
                }
                success = false;
                return success;

            }
            catch (EmptyConnectionException emptyEx)
            {
                // The empty-connection case is logged before its dialog is shown.
                cls_LoadingImage.CloseWorkingImage();
                frmError.logException(emptyEx);
                MibemexVariables.SetData<bool>("IsValidConnection", false);
                bttnOK.Enabled = false;

                frmError FrmError404 = new frmError(new DialogInfo()
                {
                    DlgTitle = "Database Connection Error",
                    DlgReason = "No Connection Has Been Set Up",
                    DlgMessage = "Please enter the correct Connection Settings in the Administrator Panel or contact your IT department for assistance.",
                    DlgType = DialogType.System_Error,
                    DlgButtons = DialogButtons.OK
                })
                {
                    LinkMsg = "More Info",
                    linkLocation = "http://vendor.example"
                };

               
                cbxUsers.DisplayMember = "UserName";
                cbxUsers.ValueMember = "UserID";
                cbxUsers.DataSource = dataTable;


                if (closeSplash != null)
                {
                    closeSplash();
                    splashOpen = false;
                }

                FrmError404.ShowDialog(this);
                success = false;
                return success;
            }
            catch (Exception ex)
            {
                cls_LoadingImage.CloseWorkingImage();
                MibemexVariables.SetData<bool>("IsValidConnection", false);
                bttnOK.Enabled = false;

                frmError frmError = new frmError(new DialogInfo()
                {
                    DlgTitle = "Connection",
                    DlgReason = "Your connection is invalid.",
                    DlgMessage = "Import a valid connection file or contact the Administrator.",
                    DlgType = DialogType.System_Error,
                    DlgButtons = DialogButtons.OK
                })
                {
                    e = ex
                };
                cbxUsers.DisplayMember = "UserName";
                cbxUsers.ValueMember = "UserID";
                cbxUsers.DataSource = dataTable;


                if (closeSplash != null)
                {
                    closeSplash();
                    splashOpen = false;
                }

                frmError.ShowDialog(this);
                success = false;
                return success;
            }
            finally
            {
                // Runs after every return in the try and catch blocks, including the recursive
                // retry, so OK and the working image always end in their final state.
                SetOKEnabled();
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        

        /// <summary>
        /// Reads the saved Connections configuration and rebuilds the Options &gt; Database submenu
        /// from its Server rows. Every value is decrypted into a clsConnection, which is stored in
        /// ht_Connections and in the menu item's Tag. Each item gets Select and Remove children.
        /// When the section is missing, the old items stay in place, but the menu is disabled
        /// because the count is zero.
        /// </summary>
        public void GetConnections()
        {

            var view = new MibemexConfiguration();
            XElement connections = view.GetXML("Connections", false);
            ht_Connections = new Hashtable();

            int count = 0;
            if (connections != null)
            {


                // The submenu is reached by position: Options is the first menu item, and Database
                // is its fourth entry, after Connection Settings, Import and a separator.
                // Reordering the designer items would break this lookup and the same lookup in
                // MarkCurrentConnection.
                var tsmi = (ToolStripMenuItem)mnuUserLogin.Items[0];
                tsmi = (ToolStripMenuItem)tsmi.DropDownItems[3];
                tsmi.DropDownItems.Clear();

                if (connections.Elements("Server").Any())
                {
                    foreach (var cxn_node in connections.Element("Server").Elements("row"))
                    {
                        clsConnection cls_Connection = new clsConnection();
                        cls_Connection.OfficePath = Encryption.Decrypt(cxn_node.Attribute("OfficePath").Value);
                        cls_Connection.OfficeDatabase = Encryption.Decrypt(cxn_node.Attribute("OfficeDatabase").Value);
                        cls_Connection.OfficeUsername = Encryption.Decrypt(cxn_node.Attribute("OfficeUsername").Value);
                        cls_Connection.OfficePassword = Encryption.Decrypt(cxn_node.Attribute("OfficePassword").Value);

                        cls_Connection.ProvidedPath = Encryption.Decrypt(cxn_node.Attribute("ProvidedPath").Value);
                        cls_Connection.ProvidedDatabase = Encryption.Decrypt(cxn_node.Attribute("ProvidedDatabase").Value);
                        cls_Connection.ProvidedUsername = Encryption.Decrypt(cxn_node.Attribute("ProvidedUsername").Value);
                        cls_Connection.ProvidedPassword = Encryption.Decrypt(cxn_node.Attribute("ProvidedPassword").Value);

                        cls_Connection.IsServer = true;
                        // Only a decrypted value equal to "true", in any letter case, turns
                        // Windows authentication on.
                        cls_Connection.IsWindowsAuthentication = Encryption.Decrypt(cxn_node.Attribute("IsWindowsAuthentication").Value).ToLower() == "true";

                        ht_Connections[Encryption.Decrypt(cxn_node.Attribute("OfficePath").Value)] = cls_Connection;
                        // The text is the path, a space-dash-space, then the database.
                        // MarkCurrentConnection depends on this, because it matches items by how
                        // their text starts and ends.
                        var tsmiOfficePath = new ToolStripMenuItem(cls_Connection.OfficePath + " - " + cls_Connection.OfficeDatabase);
                        tsmiOfficePath.Tag = (cls_Connection);
                        ToolStripMenuItem tsmiSelect = new ToolStripMenuItem("Select");
                        tsmiSelect.Click += tsmiSelect_Click;
                        var tsmiRemove = new ToolStripMenuItem("Remove");
                        tsmiRemove.Click += tsmiRemove_Click;
                        tsmiOfficePath.DropDownItems.Add(tsmiSelect);
                        tsmiOfficePath.DropDownItems.Add(new ToolStripSeparator());
                        tsmiOfficePath.DropDownItems.Add(tsmiRemove);

                        tsmi.DropDownItems.Add(tsmiOfficePath);
                        count++;
                    }
                }
            }
            // The Database menu is enabled only when at least one Server row was read.
            recentConnectionsToolStripMenuItem.Enabled = (count > 0);
        }
        /// <summary>
        /// Passed to frmConnectionOptions and frmAdmin. Load sets it only while it opens the panel
        /// automatically for an invalid connection.
        /// </summary>
        bool openConnectionSettings = false;
        /// <summary>
        /// Opens the connection options dialog, except for ProductID "1". On OK it reloads users
        /// and the Windows user, tells an existing login manager about the new connection, and
        /// rebuilds and marks the connection menu. Abort logs out and closes the dialog with Abort.
        /// </summary>
        void tsmiConnectionSettings_Click(object sender, EventArgs e)
        {
            if(MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1")
            {
                return;
            }
            using (frmConnectionOptions frmDBC = new frmConnectionOptions(CurrentOffice, SelectedUser, this, false, openConnectionSettings))
            {
                frmDBC.onUnlock += Unlock;
                DialogResult dbcResult = frmDBC.ShowDialog(this);
                frmDBC.onUnlock -= Unlock;

                if (dbcResult == DialogResult.OK)
                {
                    connectionChanged = true;
                    // Checked before LoadUsers, because LoadAllUsers may create the manager. A
                    // manager it has just built is already on the new connection and needs no
                    // reload.
                    var loaded = loginManager != null;

                    LoadUsers();
                    HandleADUserUpdate(true);
                    if (loaded)
                    {
                        loginManager?.LoadNewConnection();
                    }
                    GetConnections();
                    MarkCurrentConnection();
                    SetOKEnabled();
                }
                else if (dbcResult == DialogResult.Abort)
                {
                    loginManager?.LogOut();
                    this.DialogResult = DialogResult.Abort;
                    Close();
                    
                }
            }
        }

        

        /// <summary>
        /// Snapshot taken by tsmiSelect_Click before it switches. LoadUsers passes it to
        /// LoadConnection and uses it to revert.
        /// </summary>
        private clsConnection oldConnection = null;
        private bool oldConnectionIsValid = false;
        /// <summary>
        /// Set after a successful office login when the user differs from oldUserID. FormClosing
        /// reads it.
        /// </summary>
        private bool loginHasChanged = false;

        /// <summary>
        /// Set by the connection handlers. It makes the next OK on the Windows tab reload the
        /// Windows user.
        /// </summary>
        public bool connectionChanged = false;

        /// <summary>
        /// The sender is the Remove item, its OwnerItem is the connection item, and that item's
        /// owner is the Database menu. The first Server row matching both path and database, and
        /// the first Local row matching the path, are removed together with the menu item. The
        /// configuration is then saved and the menu rebuilt and marked.
        /// </summary>
        void tsmiRemove_Click(object sender, EventArgs e)
        {
            var tsmi_ConnectSource = (ToolStripMenuItem)(((ToolStripMenuItem)sender).OwnerItem);
            var parent = (ToolStripMenuItem)tsmi_ConnectSource.OwnerItem;
            var view = new MibemexConfiguration();
            XElement connections = view.GetXML("Connections", false);

            clsConnection cls_Connection = ((clsConnection)tsmi_ConnectSource.Tag);

            if (connections.Elements("Server").Any())
            {
                var link = connections.Element("Server").Elements("row").Where(c => Encryption.Decrypt(c.Attribute("OfficePath").Value) == cls_Connection.OfficePath && Encryption.Decrypt(c.Attribute("OfficeDatabase").Value) == cls_Connection.OfficeDatabase);
                if (link.Any())
                {
                    parent.DropDownItems.Remove(tsmi_ConnectSource);
                    link.First().Remove();
                    ht_Connections.Remove(cls_Connection.OfficePath);
                }
            }

            if (connections.Elements("Local").Any())
            {
                // Local rows keep their path in a Path attribute and are matched on it alone.
                var link = connections.Element("Local").Elements("row").Where(c => Encryption.Decrypt(c.Attribute("Path").Value) == cls_Connection.OfficePath);
                if (link.Any())
                {
                    parent.DropDownItems.Remove(tsmi_ConnectSource);
                    link.First().Remove();
                    ht_Connections.Remove(cls_Connection.OfficePath);
                }
            }

            // The configuration is saved even when no row matched.
            view.SetValue("Connections", connections, false);
            view.SaveChanges();

            GetConnections();
            MarkCurrentConnection();
        }
        /// <summary>
        /// The flag is combined with OR, so a pending reload request is never dropped. The Windows
        /// user is reloaded only when the Windows tab is selected or a Windows user was already
        /// loaded. After a reload, the current office copies the fields this user holds for it,
        /// found by OfficeID.
        /// </summary>
        void HandleADUserUpdate(bool NeedUpdate = false)
        {


            NeedADUpdate |= NeedUpdate;
            if (NeedADUpdate)
            {
                if (isADSelected || AD_User != null)
                {                    
                    LoadWindowsUser();
                    if (CurrentOffice != null && AD_User != null && AD_User.OfficeLookup.TryGetValue(CurrentOffice.OfficeID, out var NewOfficeData))
                    {
                        CurrentOffice.CopyFields(NewOfficeData);
                    }
                }                
            }
        }

        /// <summary>
        /// Switches to a saved connection. It snapshots the current connection and its validity,
        /// applies the chosen one, and reloads users, the login manager and the Windows user. If
        /// the new connection fails, it goes back to the snapshot when either side was valid. In a
        /// running session a successful switch logs out and ends with Abort. Otherwise a change of
        /// path or database is recorded.
        /// </summary>
        void tsmiSelect_Click(object sender, EventArgs e)
        {
            if (CurrentOffice != null)
            {
                // Declining the restart prompt leaves everything unchanged.
                if (MessageBox.Show(this, "This action will require a restart of Mibemex. Continue?", "Notice", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }



            }


            cls_LoadingImage.ShowWorkingImage(false);



            // Both values are read before SetConnection changes the globals, so the snapshot is
            // the connection as it was.
            oldConnectionIsValid = MibemexVariables.GetData<bool>("IsValidConnection");
            oldConnection = GetCurrentConnection();

            // The sender is the Select item. Its OwnerItem is the connection menu item, whose Tag
            // holds the clsConnection built by GetConnections.
            var tsmi = ((ToolStripMenuItem)sender);
            var tsmi_ConnectSource = (ToolStripMenuItem)tsmi.OwnerItem;
            clsConnection cls_Connection = ((clsConnection)tsmi_ConnectSource.Tag);

            #region Collect Current Connection Info
            if (cls_Administration == null)
            {
                cls_Administration = new clsAdministrationXML(this);
            }


            #endregion

            if (cls_Administration.SetConnection(cls_Connection.OfficePath, cls_Connection.OfficeDatabase, cls_Connection.OfficeUsername, cls_Connection.OfficePassword, cls_Connection.ProvidedPath, cls_Connection.ProvidedDatabase, cls_Connection.ProvidedUsername, cls_Connection.ProvidedPassword, true, cls_Connection.IsWindowsAuthentication))
            {

                bool success = true;
                try
                {

                    var loaded = loginManager != null;
                    // The snapshot is passed only when the old connection was valid, so LoadUsers
                    // reverts to it and throws instead of blanking everything.
                    if (oldConnectionIsValid)
                    {
                        LoadUsers(oldConnection);
                    }
                    else
                    {
                        LoadUsers();
                    }
                    if (loaded)
                    {
                        loginManager?.LoadNewConnection();
                    }
                    HandleADUserUpdate(true);

                    
                    SetOKEnabled();

                }
                catch
                {
                    // The catch reverts only when there is a valid connection to go back to.
                    // Otherwise OK stays disabled until a new connection is loaded.
                    if (MibemexVariables.GetData<bool>("IsValidConnection") || oldConnectionIsValid)
                    {
                        var loaded = loginManager != null;
                        ResetConnection(oldConnection);
                        if (loaded)
                        {
                            loginManager?.LoadNewConnection();
                        }
                        success = false;
                        LoadUsers();

                        SetOKEnabled();
                    }
                    else
                    {
                        bttnOK.Enabled = false;
                    }

                }
                // A successful switch during a session logs out and sets DialogResult to Abort. On
                // a modal dialog this closes the form, and FormClosing logs out again for Abort.
                if (CurrentOffice != null && success)
                {
                    loginManager?.LogOut();
                    DialogResult = DialogResult.Abort;

                }
                else
                {
                    // Compares only OfficePath and OfficeDatabase. A connection that differs only
                    // in credentials or in the Provided values does not count as changed.
                    var this_connection = GetCurrentConnection();

                    if (this_connection != null && (this_connection.OfficePath != oldConnection.OfficePath || this_connection.OfficeDatabase != oldConnection.OfficeDatabase))
                    {

                        MibemexVariables.SetData<bool>("IsConnectionChanged", true);
                        this.connectionChanged = true;
                    }
                }
                cls_LoadingImage.CloseWorkingImage();
            }
            else
            {
                // SetConnection rejected the choice. The form reverts when a valid connection
                // existed, and otherwise leaves OK disabled with a message.
                cls_LoadingImage.CloseWorkingImage();

                if (MibemexVariables.GetData<bool>("IsValidConnection") || oldConnectionIsValid)
                {
                    ResetConnection(oldConnection);

                    cls_LoadingImage.CloseWorkingImage();
                    MessageBox.Show(this, "The selected connection is invalid. The previous valid connection will be used.", "Selected Connection Invalid");
                }
                else
                {
                    cls_LoadingImage.CloseWorkingImage();
                    MessageBox.Show(this, "The selected connection is invalid. Please load a connection file or set your connection in the Administrator Panel.", "Selected Connection Invalid");
                    bttnOK.Enabled = false;
                }
                SetOKEnabled();


            }
        }




        #region Login

        /// <summary>
        /// True while the Windows Login tab is selected. It is always false when that tab has been
        /// removed.
        /// </summary>
        bool isADSelected => tabcLoginType.SelectedTab == tpWindows;

        public event DataChangeEvent onDataChange;


        private bool splashOpen=false;
        /// <summary>
        /// True only for the splash constructor. It makes bttnOK_Click unlock the form and stop the
        /// idle timer after the office dialog.
        /// </summary>
        bool doNotRunTimer = false;

        /// <summary>
        /// Starts true, so the first OK on the Windows tab loads the Windows user.
        /// </summary>
        bool NeedADUpdate = true;

        #region Windows User Login
        /// <summary>
        /// Null until LoadWindowsUser succeeds, and set back to null when it fails. SetOKEnabled
        /// and the tab handler read it to decide whether the Windows tab can log in.
        /// </summary>
        private ADUser AD_User;



        #endregion
        private iLockable _LockSource;

        public event EventHandler onLock;

        /// <summary>
        /// Replaced by a new Users instance on OK whenever IsConnectionChanged is set.
        /// </summary>
        private Users cls_Users;
        /// <summary>
        /// Picks the login user from the active tab. The Mibemex tab uses the selected row and the
        /// typed password; the Windows tab uses the loaded Windows user, with no password, after it
        /// checks office access and name confirmation. It then calls AttemptLogin and handles each
        /// LoginResult. On success in office mode it opens frmOffices and sets the final
        /// DialogResult from that dialog's result.
        /// </summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {

            iLoginUser user = null;
            LoginResult? result;
            bool? doLogin = null;
            DialogResult loginResult = DialogResult.None;
            string password;
            if (!isADSelected)
            {


                // Rejects an empty selection, and also the blank and Add New User rows, whose Data
                // is null.
                if (cbxUsers.SelectedItem == null || ((DataRowView)cbxUsers.SelectedItem)["Data"] == null)
                {
                    MessageBox.Show(this, "No User Selected");
                    return;
                }

                #region Obtain the password from the password box and User ID from the combobox
                password = txtPassword.Text;

                user = (clsUsersData)((DataRowView)cbxUsers.SelectedItem)["Data"];
                #endregion

                cls_LoadingImage.ShowWorkingImage(false);
                // Users is rebuilt after a connection change. When none exists yet,
                // IsConnectionChanged is then set to true.
                if (cls_Users != null && MibemexVariables.GetData<bool>("IsConnectionChanged"))
                {
                    cls_Users = new Users();
                }
                if (cls_Users == null)
                {
                    cls_Users = new Users();

                    MibemexVariables.SetData<bool>("IsConnectionChanged", true);
                }
            }
            else
            {
                // The Windows user is reloaded when a reload is pending, when none is loaded, or
                // after a connection change. A failed load ends the click, since LoadWindowsUser
                // has already shown its error.
                if (NeedADUpdate || AD_User == null || connectionChanged)
                {
                    if (LoadWindowsUser())
                    {

                        NeedADUpdate = false;

                    }
                    else
                    {
                        return;
                    }
                }
                // Windows login goes on only when the user belongs to at least one office or holds
                // the permission checked here. Otherwise a permission error is shown.
                if(AD_User != null && (AD_User.UserOfficeSet.Count()>0 || AD_User.HasPermission("cb218ab9caa94f77bfc4c8fa39d65c22")))
                {

                
                        user = AD_User;
                        password = null;
                        

                        //Check to see if all fields are entered for the AD user
                        if(!SetWindowsUserName())
                        {
                            return;
                        }








                }
                else
                {

                    using (frmError Err = new frmError(new DialogInfo
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.AdministratorPanel,
                        DlgTitle = "Insufficient Office Permissions",
                        DlgReason = "You do not have access to any offices and can not create new offices.",
                        DlgMessage = "Please contact your administrator."
                    }))
                    {
                        Err.ShowDialog(this);
                    }
                    return;
                }

            }
            // Stops here if neither branch produced a user.
            if (user == null)
            {
                return;
            }
            

            try
            {
                // An exception here is logged. doLogin then becomes false, which leads to the
                // generic Login Failed dialog further down.
                result = loginManager.AttemptLogin(user, password, this, cls_LoadingImage);

            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                result = null;
                doLogin = false;
            }
            // Compared before LoggedInUser changes. With oldUserID null, any user counts as
            // changed.
            bool userIDchanged = oldUserID != user.UserID;
            LoggedInUser = user;
            // Only success sets doLogin to true. failure and connectionError show a dialog and
            // leave doLogin null, so nothing else runs. The other listed results return at once,
            // and a null result skips the switch.
            switch (result)
            {

                case LoginResult.success:
                    doLogin = true;
                    break;
                case LoginResult.failure:
                    LoggedInUser = null;
                    SelectedOffice = null;
                    txtPassword.Text = "";
                    frmError FrmError1 = new frmError(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.User,
                        DlgTitle = "User Login",
                        DlgReason = "The password entered was incorrect.",
                        DlgMessage = "Please enter the correct password or contact your Administrator.",
                    });
                    cls_LoadingImage.CloseWorkingImage();
                    FrmError1.ShowDialog(this);
                    break;
                case LoginResult.connectionError:
                    LoggedInUser = null;
                    SelectedOffice = null;
                    txtPassword.Text = "";
                    frmError Err = new frmError(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.System_Error,
                        DlgTitle = "Login Failed",
                        DlgReason = "Please check your server permissions.",
                        DlgMessage = ""
                    })
                    {
                        e = null
                    };
                    cls_LoadingImage.CloseWorkingImage();
                    Err.ShowDialog(this);
                    break;

                case LoginResult.alreadyLoggedIn:
                    cls_LoadingImage.CloseWorkingImage();
                    MessageBox.Show(this, "User is already logged in", "Mibemex Login", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                case LoginResult.lockedUser:
                    cls_LoadingImage.CloseWorkingImage();
                    MessageBox.Show(this, "User Account Locked. Please see your System Administrator.");
                    return;
                case LoginResult.FailedServerPermissions:
                case LoginResult.Cancelled:
                    cls_LoadingImage.CloseWorkingImage();
                    return;
            }

            if (doLogin != null)
            {
                if (doLogin == true)
                {

                    // In office mode the login is first recorded without an office. The office
                    // dialog then chooses one.
                    if (bool_UseOfficeLogin)
                    {
                        loginManager.SetLogin(LoggedInUser);
                        loginHasChanged = oldUserID != user.UserID;
                        using (frmOffices Offices = new frmOffices(LoggedInUser, this, frm_Main_PollTimer,frm_Main_IdleTimer))
                        {
                            Offices.onUnlock += Unlock;
                            Offices.onDataChange += frm_Offices_onDataChange;

                            cls_LoadingImage.CloseWorkingImage();
                            loginResult = Offices.ShowDialog(this);
                            Offices.onUnlock -= Unlock;
                            Offices.onDataChange -= frm_Offices_onDataChange;

                            // The office and, when one was set, its screen become this dialog's
                            // output.
                            if (loginResult == DialogResult.OK)
                            {
                                SelectedOffice = Offices.SelectedOffice;
                                if (Offices.CurrentScreen != null)
                                {
                                    CurrentScreen = Offices.CurrentScreen;
                                }
                                DialogResult = DialogResult.OK;
                            }
                            else if (loginResult == DialogResult.Abort)
                            {
                                // A logout failure is logged, and the program is still told to
                                // exit.
                                try
                                {
                                    loginManager.LogOut();
                                }
                                catch (Exception ex)
                                {
                                    frmError.logException(ex);
                                }
                                this.ShouldExit = true;
                                this.DialogResult = DialogResult.Abort;
                            }
                            else
                            {
                                // Cancelling the office dialog: without an office chosen here or
                                // in the main form, the user is logged out again. The same user's
                                // office list is refreshed if the office dialog changed it.
                                if (SelectedOffice == null && MainForm.SelectedOffice == null) // not entering an office puts user back to before pre-login stage
                                {
                                    loginManager.LogOut();
                                }

                                if (!userIDchanged && CurrentUser != null && Offices.UserOfficesChanged)
                                {
                                    CurrentUser.ReplaceUserOffices(user);
                                }
                                LoggedInUser = null;
                            }

                            // Splash mode only. The form is unlocked, the idle timer stopped and
                            // the password cleared, ready for the next login.
                            if (doNotRunTimer)
                            {
                                Locked = false;
                                frm_Main_IdleTimer?.Stop();
                                txtPassword.Text = "";
                            }
                        }
                    }
                    else
                    {
                        // Single-user mode ends the dialog on a successful password check alone.
                        DialogResult = DialogResult.OK;
                    }

                    // The login is recorded again, now with the chosen office ID, once both user
                    // and office are known.
                    if (LoggedInUser != null && SelectedOffice != null)
                    {
                        loginManager.SetLogin(LoggedInUser, SelectedOffice.OfficeID);
                    }
                    cls_LoadingImage.CloseWorkingImage();
                    return;
                }
                else
                {
                    // Reached only when AttemptLogin threw.
                    cls_LoadingImage.CloseWorkingImage();
                    LoggedInUser = null;
                    SelectedOffice = null;
                    txtPassword.Text = "";
                    frmError FrmError404 = new frmError(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.System_Error,
                        DlgTitle = "Login Failed",
                        DlgReason = "Please check your server permissions.",
                        DlgMessage = ""
                    })
                    {
                        e = null
                    };
                    FrmError404.ShowDialog(this);
                }
            }

        }

        /// <summary>
        /// Relays data changes from frmOffices to this form's subscribers.
        /// </summary>
        private void frm_Offices_onDataChange(object sender, DataChangeEventArg e)
        {
            HandleDataChange(sender, e);
        }

        /// <summary>
        /// Choosing the Add New User row opens the administrator panel instead of selecting a
        /// login. It counts as new when no current user exists, and uses the current or selected
        /// office. Abort ends this dialog. Otherwise the Windows user and the user list are
        /// reloaded, which rebinds the combo away from that row. SetOKEnabled runs for every
        /// selection change.
        /// </summary>
        private void cbxUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsAddUsers())
            {

               

                bool isNew = false;
                if (SelectedUser == null)
                {
                    isNew = true;
                }
                var overrideOffice = CurrentOffice;

                if (overrideOffice == null)
                {
                    overrideOffice = SelectedOffice;
                }
                // The office from the running session is used first, then the selected office.
                using (frmAdmin adminPanel = new frmAdmin(3, isNew, overrideOffice, this, frm_Main_PollTimer, frm_Main_IdleTimer))
                {

                    adminPanel.onUnlock += Unlock;
                    adminPanel.OnUserDataChanged += HandleUserDataChange;
                    adminPanel.OfficePreferencePropertyChanged += OnOfficePreferencePropertyChanged;
                    DialogResult r = adminPanel.ShowDialog(this);
                    adminPanel.onUnlock -= Unlock;
                    adminPanel.OnUserDataChanged -= HandleUserDataChange;
                    adminPanel.OfficePreferencePropertyChanged -= OnOfficePreferencePropertyChanged;

                    if (r == DialogResult.Abort)
                    {
                        ShouldExit = adminPanel.ShouldExit;
                        DialogResult = DialogResult.Abort;
                        return;
                    }
                    try
                    {

                        HandleADUserUpdate(adminPanel.ADUpdateNeeded || adminPanel.connectionHasChanged);

                        LoadUsers();
                        connectionChanged = adminPanel.connectionHasChanged;

                    }
                    catch
                    {
                        bttnOK.Enabled = false;
                    }
                }


            }
            SetOKEnabled();
        }

        private void SetOKEnabled()
        {
            // OK needs a valid connection, plus either a non-empty user entry on the Mibemex tab
            // or a loaded Windows user on the Windows tab.
            if (MibemexVariables.TryGetData<bool>("IsValidConnection", out var validConnection) && validConnection)
            {
                if (tabcLoginType.SelectedTab == tpMibemex)
                {
                    // The blank first row has empty text, so OK stays off until a real row or
                    // typed text is there.
                    bttnOK.Enabled = !string.IsNullOrEmpty(cbxUsers.Text);
                }
                else if (tabcLoginType.SelectedTab == tpWindows)
                {
                    // On the Windows tab, OK is enabled only once the Windows user is loaded.
                    bttnOK.Enabled = AD_User != null;
                }
            }
            else
            {
                bttnOK.Enabled = false;
            }

        }

        public bool IsAddUsers()
        {

            // SelectedValue is the UserID column, so only the fixed row keyed by ADD_NEW_USER_ITEM
            // matches.
            if (cbxUsers.SelectedItem != null && cbxUsers.SelectedValue.ToString() == ADD_NEW_USER_ITEM)
            {
                return true;
            }
            return false;
        }


        #endregion

        #region Login Panel Events

        private void bttnCancel_Click(object sender, EventArgs e)
        {
            // Cancel makes FormClosing restore the previous session login, if there was one.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Imports a connection file. When the import succeeds, a running session first asks to
        /// restart, then users and the login manager are reloaded, and the session ends with Abort.
        /// A failed import reloads the saved connection. An exception shows an invalid-file dialog.
        /// </summary>
        void loadConnectionFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (clsAdministrationXML.LoadConnectionFromFile(this))
                {
                    if (CurrentOffice != null)
                    {
                        if (MessageBox.Show(this, "This action will require a restart of Mibemex. Continue?", "Notice", MessageBoxButtons.YesNo) != DialogResult.Yes)
                        {
                            return;
                        }
                    }


                    // The working image covers the reload, and it is closed whether or not the
                    // reload throws.
                    cls_LoadingImage.ShowWorkingImage(false);
                    try
                    {

                        var loaded = loginManager != null;
                        LoadUsers();
                        if (loaded)
                        {
                            loginManager?.LoadNewConnection();
                        }

                        connectionChanged = true;
                        SetOKEnabled();


                    }
                    catch
                    {
                        bttnOK.Enabled = false;
                    }

                    cls_LoadingImage.CloseWorkingImage();

                    if (CurrentOffice != null)
                    {
                        DialogResult = DialogResult.Abort;


                    }
                }
                else //Rebuilds the connections incase the connection file does not work over the connection that was loaded.
                {
                    cls_Administration.LoadConnection(null, false, this);
                }
            }
            catch
            {
                cls_LoadingImage.CloseWorkingImage();

                frmError frmError = new frmError(new DialogInfo()
                {
                    DlgTitle = "Connection",
                    DlgReason = "The connection file is invalid.",
                    DlgMessage = "Import a valid connection file or contact the Administrator.",
                    DlgType = DialogType.System_Error,
                    DlgButtons = DialogButtons.OK
                }
                    );
                frmError.ShowDialog(this);
            }

        }

        private void localToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void serverToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void administratorPanelToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The panel opens on its first page, marked as new, and starts on connection settings
            // when openConnectionSettings is set.
            using (frmAdmin adminPanel = new frmAdmin(0, true, CurrentOffice, this, frm_Main_PollTimer, frm_Main_IdleTimer, openConnectionSettings))
            {

                adminPanel.onUnlock += Unlock;

                adminPanel.OnUserDataChanged += HandleUserDataChange;
                adminPanel.OfficePreferencePropertyChanged += OnOfficePreferencePropertyChanged;

                adminPanel.OnDataChanged += HandleDataChange;

                DialogResult r = adminPanel.ShowDialog(this);
                // The Windows user reload runs as soon as the panel closes, even when it returned
                // Abort.
                HandleADUserUpdate(adminPanel.ADUpdateNeeded || adminPanel.connectionHasChanged);
                adminPanel.onUnlock -= Unlock;
                adminPanel.OnUserDataChanged -= HandleUserDataChange;
                adminPanel.OfficePreferencePropertyChanged -= OnOfficePreferencePropertyChanged;

                adminPanel.OnDataChanged -= HandleDataChange;

                if (r == DialogResult.Abort)
                {
                    ShouldExit = adminPanel.ShouldExit;
                    DialogResult = DialogResult.Abort;
                    return;

                }


                // If no login took place in the panel, the connection and user list are left
                // untouched.
                if (!adminPanel.LoginSuccess) return;

                // After a panel login with a valid connection, the menu is rebuilt and marked and
                // users are reloaded. Load errors are ignored here, and the finally block still
                // refreshes OK.
                if (MibemexVariables.GetData<bool>("IsValidConnection"))
                {
                    GetConnections();
                    MarkCurrentConnection();

                    cls_LoadingImage.ShowWorkingImage(false);

                    try
                    {
                        LoadUsers();
                        connectionChanged = adminPanel.connectionHasChanged;

                    }
                    catch
                    {
                    }
                    finally
                    {
                        
                        SetOKEnabled();
                        cls_LoadingImage.CloseWorkingImage();
                    }
                }
                else
                {
                    bttnOK.Enabled = false;
                }
            }
        }

        private void frmUserLogin_Shown(object sender, EventArgs e)
        {
            // For ProductID "1" the Connection Settings entry is hidden, which matches the early
            // return in its handler.
            if (MibemexVariables.DataExists("ProductID"))
            {
                var prodID = MibemexVariables.GetData<string>("ProductID");
                tsmiConnection.Visible = (prodID != "1");
            }
           

            try
            {
                if (myCloser != null)
                {
                    myCloser();
                }
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// The combo uses OwnerDrawVariable, so each item is measured and drawn by the shared
        /// drawing helpers.
        /// </summary>
        private void cbxUsers_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBoxWithDisplayMember_DrawItem(sender, e);
        }

        private void cbxUsers_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_MeasureItem(sender, e);
        }

        #endregion

        private void menuItemHelp_Click(object sender, EventArgs e)
        {
            ShowHelp("Login.htm");
        }

        private void frmUserLogin_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so F1 reaches the form even while a child control has focus.
            if (e.KeyCode == Keys.F1)
            {
                ShowHelp("Login.htm");
            }
        }
        /// <summary>
        /// Set once the user confirms closing, so the close prompt is not shown a second time.
        /// </summary>
        bool isClosing = false;

        /// <summary>
        /// Runs on FormClose
        /// <br/> Keeps the Form from Closing if the login information has been changed
        /// <br/> Handles log off after saving the login information
        /// </summary>
        /// <param name="sender">
        /// <br/> Form (frmUserLogin)
        /// </param>
        /// <param name="e"></param>
        private void frmUserLogin_FormClosing(object sender, FormClosingEventArgs e)
        {

            // The prompt appears only when a session existed, office login is on, the user
            // changed, nobody is logged in now, the dialog is not aborting, and it has not been
            // confirmed already. OK lets the close go ahead with DialogResult.No; Cancel keeps the
            // form open.
            if (loginHasChanged && LoggedInUser == null && isClosing == false && bool_UseOfficeLogin && CurrentOffice != null && DialogResult != DialogResult.Abort)
            {
                if (MessageBox.Show(this, "Mibemex will now close. If this is not desired, hit cancel then log in.", "Mibemex Closing", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    e.Cancel = false;
                    isClosing = true;
                    if (DialogResult != DialogResult.Abort)
                    {
                        this.DialogResult = DialogResult.No;
                    }
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            // On Cancel the current user is logged back into the selected office, or else the
            // session's office. The outputs are cleared so the caller sees no new login.
            if (this.DialogResult == DialogResult.Cancel)
            {
                if (SelectedOffice != null)
                {
                    loginManager?.SetLogin(CurrentUser, SelectedOffice.OfficeID);
                }
                else if (CurrentOffice != null)
                {
                    loginManager?.SetLogin(CurrentUser, CurrentOffice.OfficeID);
                }
                LoggedInUser = null;
                SelectedOffice = null;
            }
            else if (CurrentScreen == null)
            {
                // For a close that is not a Cancel, with no screen chosen, the screen under the
                // form's location is recorded.
                CurrentScreen = Screen.FromPoint(Location);
            }

            if (DialogResult == DialogResult.Abort)
            {
                // Every Abort ends in a logout, including the ones already logged out by the
                // handlers.
                loginManager?.LogOut();
            }

        }

        public event PropertyChangedEventHandler OfficePreferencePropertyChanged;

        /// <summary>
        /// Relays preference changes from the administrator panel to this form's subscribers.
        /// </summary>
        public void OnOfficePreferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (OfficePreferencePropertyChanged != null)
            {
                OfficePreferencePropertyChanged(sender, e);
            }
        }

        public event EventHandler onUnlock;

        /// <summary>
        /// Clicking the lock panel or its label opens the unlock dialog for the current user. OK
        /// unlocks, Abort exits the program, and any other result keeps the form locked. With no
        /// current user, the form unlocks at once.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            if (CurrentUser is iLoginUser currentUser)
            {
                frmUnlock frmUL = new frmUnlock(currentUser);

                // Exiting the unlocker with the escape key must not unlock the form, so the result is checked explicitly.
                DialogResult result = frmUL.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                   
                }
                else if (result == DialogResult.Abort)
                {
                    ShouldExit = true;
                    DialogResult = DialogResult.Abort;
                    return;
                }
            }
            else
            {
                Locked = false;
            }
            

        }

        #region Locker
        private bool _locked = false;
        /// <summary>
        /// True brings the Redacted panel to the front, where it covers the whole client area, and
        /// gives it focus. False sends it to the back, focuses the form and raises onUnlock.
        /// Because Redacted is added to Controls last, it starts at the back.
        /// </summary>
        public bool Locked
        {
            get => _locked;
            set
            {
                _locked = value;
                if (value == true)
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
        /// Subscribed to the lock source's onLock. It locks this form and raises its own onLock,
        /// passing the lock on to anything subscribed here.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            onLock?.Invoke(this, e);
        }

        /// <summary>
        /// Child dialogs call this through their onUnlock, so unlocking one of them also unlocks
        /// this form.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            onUnlock?.Invoke(this, new EventArgs());
        }

        public void HandleUserDataChange()
        {
            if (OnUserDataChanged != null)
            {
                OnUserDataChanged();
            }
        }

        /// <summary>
        /// The same field as CurrentUser, under a second name. It is passed to
        /// frmConnectionOptions.
        /// </summary>
        public iLoginUser SelectedUser { get => CurrentUser; set => CurrentUser = value; }

        #endregion
        /// <summary>
        /// marks the current connection in the list of recent connections by placing a checkmark next to it.
        /// </summary>
        private void MarkCurrentConnection()
        {
            // The Database submenu is reached by position, as in GetConnections.
            ToolStripMenuItem conSource = (ToolStripMenuItem)mnuUserLogin.Items[0];
            conSource = (ToolStripMenuItem)conSource.DropDownItems[3];

            // Every check mark is cleared first, so at most one item ends up checked.
            foreach (ToolStripMenuItem cxn in conSource.DropDownItems)
            {
                cxn.Checked = false;
            }

            // Marking needs a valid connection and stored OfficePath, OfficeDatabase and
            // ProvidedDatabase values, each non-empty.
            if (MibemexVariables.DataExists("IsValidConnection") && MibemexVariables.GetData<bool>("IsValidConnection")
                && MibemexVariables.DataExists("OfficePath") && MibemexVariables.DataExists("OfficeDatabase") && MibemexVariables.DataExists("ProvidedDatabase"))
            {
                var loginPath = MibemexVariables.GetData<string>("OfficePath");
                var loginDb = MibemexVariables.GetData<string>("OfficeDatabase");
                var loginPD = MibemexVariables.GetData<string>("ProvidedDatabase");

                if (!string.IsNullOrEmpty(loginPath) && !string.IsNullOrEmpty(loginDb) && !string.IsNullOrEmpty(loginPD))
                {
                    // the server part before a port is compared
                    int portIndex = loginPath.IndexOf(',');
                    // The check needs a positive index, so a value that starts with a comma is
                    // kept whole. For example, "srv,1433" becomes "srv".
                    if (portIndex > 0)
                    {
                        loginPath = loginPath.Substring(0, portIndex);
                    }
                    loginPath = loginPath.ToLower();
                    loginDb = loginDb.ToLower();
                    loginPD = loginPD.ToLower();

                    foreach (ToolStripMenuItem cxn in conSource.DropDownItems) //each connection
                    {
                        string cxnName = cxn.Text.ToLower();
                        // The menu text is a quick first filter. The Tag's path, database and
                        // ProvidedDatabase must then all match exactly, without letter case, and
                        // only the first full match is checked.
                        if (cxnName.StartsWith(loginPath) && cxnName.EndsWith(loginDb) && cxn.Tag is clsConnection info)
                        {
                            string infoPath = info.OfficePath.ToLower();
                            int infoPortIndex = infoPath.IndexOf(',');
                            if (infoPortIndex > 0)
                            {
                                infoPath = infoPath.Substring(0, infoPortIndex);
                            }
                            if (loginPath == infoPath && info.OfficeDatabase?.ToLower() == loginDb
                                && info.ProvidedDatabase?.ToLower() == loginPD)
                            {
                                cxn.Checked = true;
                                return;
                            }
                        }
                    }
                }
            }
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (frmAbout aboutDlg = new frmAbout())
            {
                aboutDlg.ShowDialog(this);
            }
        }

        private void tsmiConnectionInformation_Click(object sender, EventArgs e)
        {
            using (frmConnectionInformation info = new frmConnectionInformation())
            {
                info.ShowDialog(this);
            }
        }

        private void tsmiChangeSerialNumber_Click(object sender, EventArgs e)
        {
            // The activation dialog is told whether a session is running, and this form acts as
            // its owner.
            MainForm.ShowActivationDialog(CurrentOffice != null,this, this);
        }

        private void frmUserLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribes from the lock source when the form closes, so later lock events no
            // longer reach this form.
            LockSource = null;
        }

        /// <summary>
        /// Assigning the same source does nothing. A new source takes over the Lock subscription
        /// from the old one, and null unsubscribes and clears it.
        /// </summary>
        private iLockable LockSource
        {
            get => _LockSource;
            set
            {
                if (_LockSource != value)
                {
                    if (_LockSource != null)
                    {
                        _LockSource.onLock -= Lock;
                    }

                    if (value != null)
                    {
                        _LockSource = value;
                        _LockSource.onLock += Lock;
                    }
                    else
                    {
                        _LockSource.onLock -= Lock;
                        _LockSource = null;
                    }
                }
            }
        }
        #region Connection Stuff
        /// <summary>
        /// this method grabs the current connection from the static variables and 
        /// then outputs the current connection as a 'clsConnection' object.
        /// </summary>
        /// <returns></returns>
        public static clsConnection GetCurrentConnection()
        {
            // Missing string globals become empty strings, so callers comparing OfficePath or
            // OfficeDatabase never see null. IsServer is always true.
            clsConnection current_cxn = new clsConnection
            {
                OfficePath = MibemexVariables.GetData<string>("OfficePath") ?? "",
                OfficeDatabase = MibemexVariables.GetData<string>("OfficeDatabase") ?? "",
                OfficeUsername = MibemexVariables.GetData<string>("OfficeUsername") ?? "",
                OfficePassword = MibemexVariables.GetData<string>("OfficePassword") ?? "",
                ProvidedPath = MibemexVariables.GetData<string>("ProvidedPath") ?? "",
                ProvidedDatabase = MibemexVariables.GetData<string>("ProvidedDatabase") ?? "",
                ProvidedUsername = MibemexVariables.GetData<string>("ProvidedUsername") ?? "",
                ProvidedPassword = MibemexVariables.GetData<string>("ProvidedPassword") ?? "",
                IsWindowsAuthentication = MibemexVariables.GetData<bool>("IsWindowsAuthentication"),
                IsServer = true
            };
            return current_cxn;
        }
        /// <summary>
        /// Resets the connection back to the connection that was set before any changes were made to it.
        /// </summary>
        public void ResetConnection()
        {

            //Checks to see if changes have been made to the connection before setting it back to the original.
            if (MibemexVariables.GetData<bool>("IsConnectionChanged"))
            {
                // The key is the OfficePath recorded as OriginalConnection in Load, looked up in
                // the table GetConnections last built. Nothing is done unless IsConnectionChanged
                // is set.
                clsConnection old_Connection = (clsConnection)ht_Connections[MibemexVariables.GetData<string>("OriginalConnection")];

                cls_Administration = new clsAdministrationXML(this);
                // Non-server entries are set with only the path and password and with both flags
                // false. Server entries pass every stored value.
                if (!old_Connection.IsServer)
                {
                    cls_Administration.SetConnection(old_Connection.OfficePath, "", "", old_Connection.OfficePassword, "", "", "", old_Connection.OfficePassword, false, false);
                }
                else
                {
                    cls_Administration.SetConnection(old_Connection.OfficePath, old_Connection.OfficeDatabase, old_Connection.OfficeUsername, old_Connection.OfficePassword, old_Connection.ProvidedPath, old_Connection.ProvidedDatabase, old_Connection.ProvidedUsername, old_Connection.ProvidedPassword, true, old_Connection.IsWindowsAuthentication);

                }

            }
        }
        /// <summary>
        /// this method is a static method that sets the connection back to the connection that was passed in.
        /// <br/> Its use is primarily designed to revert a connection that could not be changed over due to an invalid connection.
        /// <br/><br/> This method can be used in any location.
        /// </summary>
        /// <param name="old_Connection"></param>
        public static void ResetConnection(clsConnection old_Connection)
        {
            MibemexVariables.SetData<string>("OfficePath", old_Connection.OfficePath);
            MibemexVariables.SetData<string>("OfficeDatabase", old_Connection.OfficeDatabase);
            MibemexVariables.SetData<string>("OfficeUsername", old_Connection.OfficeUsername);
            MibemexVariables.SetData<string>("OfficePassword", old_Connection.OfficePassword);
            MibemexVariables.SetData<string>("ProvidedPath", old_Connection.ProvidedPath);
            MibemexVariables.SetData<string>("ProvidedDatabase", old_Connection.ProvidedDatabase);
            MibemexVariables.SetData<string>("ProvidedUsername", old_Connection.ProvidedUsername);
            MibemexVariables.SetData<string>("ProvidedPassword", old_Connection.ProvidedPassword);
            MibemexVariables.SetData<bool>("IsWindowsAuthentication", old_Connection.IsWindowsAuthentication);
            // Validity is taken from IsBlank alone, without testing the database.
            if (old_Connection.IsBlank)
            {
                MibemexVariables.SetData<bool>("IsValidConnection", false);
                
            }
            else
            {
                MibemexVariables.SetData<bool>("IsValidConnection", true);
            }
            // Saves the reverted globals, so the reverted connection is the one loaded next time.
            clsAdministrationXML.SaveConnection();

        }
        #endregion

        /// <summary>
        /// The tabs use OwnerDrawFixed and are drawn by the shared tab helper.
        /// </summary>
        private void tabcLoginType_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsTabControlDrawing.DrawTabControl(sender, e);
        }

        private void tabcLoginType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Windows user is loaded only when the Windows tab is selected and
            // isValidConnection is true. If loading fails, the field is cleared and the first tab
            // is selected again. When the Mibemex tab has been removed, index 0 is the Windows tab
            // itself, so the selection stays where it is.
            if (isADSelected && MibemexVariables.TryGetData<bool>("isValidConnection",out var isValid) && isValid)
            {
                if (AD_User != null || LoadWindowsUser())
                {
                    txtADUser.Text = AD_User.UserName;

                }
                else
                {
                    txtADUser.Text = string.Empty;
                    tabcLoginType.SelectedIndex = 0;
                }
            }
            SetOKEnabled();
        }
    }
}
