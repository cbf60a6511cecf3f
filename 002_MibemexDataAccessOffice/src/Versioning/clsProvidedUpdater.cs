using System;
using System.Net;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Npgsql;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// Updates the Provided (code set) database from the update server named by the configuration
    /// value "UpdateServer": the server's provided/version.txt gives the code-set version it offers.
    /// </summary>
    public class clsProvidedUpdater
    {
        /// <summary>True after CheckForUpdate when the server offers a newer code-set version.</summary>
        public bool UpdateAvailable { get; private set; }

        /// <summary>
        /// Compares the server's code-set version with the Provided database's. A failure (no
        /// server, no database) is logged and leaves UpdateAvailable false.
        /// </summary>
        public void CheckForUpdate()
        {
            UpdateAvailable = false;
            try
            {
                string site = new MibemexConfiguration().GetValue("UpdateServer", false, false);
                string offered;
                using (var client = new WebClient())
                {
                    offered = client.DownloadString(site + "/provided/version.txt").Trim();
                }
                UpdateAvailable = new Version(offered) > new Version(GetInstalledVersion());
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
            }
        }

        private static string GetInstalledVersion()
        {
            string[] path = (MibemexVariables.GetData<string>("ProvidedPath") ?? "").Split(',');
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = path[0].Trim(),
                Database = MibemexVariables.GetData<string>("ProvidedDatabase"),
                Username = MibemexVariables.GetData<string>("ProvidedUsername"),
                Password = MibemexVariables.GetData<string>("ProvidedPassword")
            };
            if (path.Length > 1) builder.Port = int.Parse(path[1].Trim());
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand("SELECT version FROM databaseversion", connection))
            {
                connection.Open();
                return (string)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Downloads and applies the offered code sets. di is a message to show (null for none);
        /// wasAborted asks the program to restart; error reports a failure.
        /// </summary>
        public void RunUpdateProcess(Form owner, clsLoadingImage loadingImage, out bool wasAborted, out bool error, out DialogInfo di)
        {
            throw new NotImplementedException("Provided code-set update");
        }
    }
}
