/*
 * Moves the database connection settings between three places: the shared MibemexVariables store,
 * the encrypted configuration and encrypted connection files. Every route ends in TestConnection,
 * which records IsValidConnection. SetConnection saves the settings only after they open, and
 * saving also keeps a newest-first list of connections, one entry per office path and database.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Office;

namespace Mibemex.Security.Administration
{
    /// <summary>
    /// The current database connection: kept in MibemexVariables, saved encrypted in the
    /// configuration (with a list of recent connections under "Connections"), and read from
    /// connection files (*.tsicn: one element whose attributes are the encrypted values).
    /// </summary>
    public class clsAdministrationXML
    {
        /// <summary>
        /// The order of these keys matches SetConnection's parameters and the values read from a
        /// file, so the three must stay aligned.
        /// </summary>
        private static readonly string[] KEYS = { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword", "ProvidedPath", "ProvidedDatabase", "ProvidedUsername", "ProvidedPassword" };

        private readonly Form owner;

        public clsAdministrationXML(Form owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Loads the saved connection into MibemexVariables and tells whether it opens. The
        /// previous connection is left for the caller to restore.
        /// </summary>
        public bool LoadConnection(clsConnection previousConnection, bool showMessage, Form parent)
        {
            var config = new MibemexConfiguration();
            foreach (string key in KEYS)
            {
                MibemexVariables.SetData(key, config.GetValue(key, true, false));
            }
            // Windows authentication is stored as text and becomes a bool here; ToLower makes the
            // comparison ignore case.
            MibemexVariables.SetData("IsWindowsAuthentication", config.GetValue("IsWindowsAuthentication", true, false).ToLower() == "true");
            return TestConnection(showMessage, parent);
        }

        public bool SetConnection(string officePath, string officeDatabase, string officeUsername, string officePassword, string providedPath, string providedDatabase, string providedUsername, string providedPassword, bool isServer, bool isWindowsAuthentication)
        {
            // Null values become empty strings before they are stored.
            string[] values = { officePath, officeDatabase, officeUsername, officePassword, providedPath, providedDatabase, providedUsername, providedPassword };
            for (int i = 0; i < KEYS.Length; i++)
            {
                MibemexVariables.SetData(KEYS[i], values[i] ?? "");
            }
            MibemexVariables.SetData("IsWindowsAuthentication", isWindowsAuthentication);
            MibemexVariables.SetData("IsServer", isServer);
            // The new values are already in MibemexVariables when the test runs, so a failed test
            // leaves them in place with IsValidConnection false, and nothing is saved.
            if (!TestConnection(false, owner))
            {
                return false;
            }
            SaveConnection();
            return true;
        }

        private static bool TestConnection(bool showMessage, Form parent)
        {
            bool valid = false;
            Exception error = null;
            // Only the paths and database names must be non-empty; usernames and passwords may be
            // blank. If any of them is empty, no connection is tried and the result is false.
            if (KEYS.Where(k => !k.EndsWith("Username") && !k.EndsWith("Password")).All(k => !string.IsNullOrEmpty(MibemexVariables.GetData<string>(k))))
            {
                try
                {
                    using (var entity = new clsOffice().GetEntity(true))
                    {
                        valid = entity.Database.CanConnect();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while opening is kept so its message can be shown, and it
                    // counts as a failed connection.
                    error = ex;
                }
            }
            // IsValidConnection is rewritten on every test, pass or fail.
            MibemexVariables.SetData("IsValidConnection", valid);
            if (!valid && showMessage)
            {
                MessageBox.Show(parent, "The database connection could not be opened." + (error == null ? "" : Environment.NewLine + error.Message), "Connection");
            }
            return valid;
        }

        /// <summary>
        /// Saves the current connection as the one to use at the next start and, unless it is
        /// blank, puts it first in the recent connections.
        /// </summary>
        public static void SaveConnection()
        {
            var config = new MibemexConfiguration();
            var row = new XElement("row");
            foreach (string key in KEYS)
            {
                // Each value is saved twice: through the configuration's setter, and encrypted
                // into the recent-connection row.
                string value = MibemexVariables.GetData<string>(key) ?? "";
                config.SetValue(key, value, true);
                row.SetAttributeValue(key, Encryption.Encryption.Encrypt(value));
            }
            // The flag is stored in lower case, true or false, which is what the loaders compare
            // against.
            string windowsAuthentication = MibemexVariables.GetData<bool>("IsWindowsAuthentication").ToString().ToLower();
            config.SetValue("IsWindowsAuthentication", windowsAuthentication, true);
            row.SetAttributeValue("IsWindowsAuthentication", Encryption.Encryption.Encrypt(windowsAuthentication));

            // A connection with no office path is saved as the current one but is not added to the
            // recent list.
            if (!string.IsNullOrEmpty(MibemexVariables.GetData<string>("OfficePath")))
            {
                // The list lives under Connections/Server, and both elements are created on first
                // use.
                XElement connections = config.GetXML("Connections", false) ?? new XElement("Connections");
                if (connections.Element("Server") == null)
                {
                    connections.Add(new XElement("Server"));
                }
                // Removes earlier rows with the same office path and database, compared after
                // decryption, so each pair appears only once.
                connections.Element("Server").Elements("row")
                    .Where(r => Encryption.Encryption.Decrypt(r.Attribute("OfficePath").Value) == MibemexVariables.GetData<string>("OfficePath")
                        && Encryption.Encryption.Decrypt(r.Attribute("OfficeDatabase").Value) == MibemexVariables.GetData<string>("OfficeDatabase"))
                    .Remove();
                // The new row goes first, which keeps the list ordered newest first.
                connections.Element("Server").AddFirst(row);
                config.SetValue("Connections", connections, false);
            }
            // The current values and the list are written together.
            config.SaveChanges();
        }

        public static bool LoadConnectionFromFile(Form owner)
        {
            using (var dialog = new OpenFileDialog { Title = "Open Mibemex Connection File", Filter = "Mibemex Connection File (*.tsicn)|*.tsicn", RestoreDirectory = true })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                return LoadConnectionFromFile(dialog.FileName, true, true, owner);
            }
        }

        public static bool LoadConnectionFromFile(string path, bool showMessage, bool isServer, Form owner)
        {
            XElement file = XElement.Load(path);
            // The file's root element must carry every key and the Windows authentication flag as
            // encrypted attributes; their order in the file does not matter.
            string[] values = KEYS.Select(k => Encryption.Encryption.Decrypt(file.Attribute(k).Value)).ToArray();
            bool windowsAuthentication = Encryption.Encryption.Decrypt(file.Attribute("IsWindowsAuthentication").Value).ToLower() == "true";
            // SetConnection tests the loaded connection and, on success, saves it as the current
            // one.
            bool loaded = new clsAdministrationXML(owner).SetConnection(values[0], values[1], values[2], values[3], values[4], values[5], values[6], values[7], isServer, windowsAuthentication);
            if (!loaded && showMessage)
            {
                MessageBox.Show(owner, "The connection in the file could not be opened.", "Connection");
            }
            return loaded;
        }
    }
}
