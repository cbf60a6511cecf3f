using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using NpgsqlTypes;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// Updates the Provided (code set) database from the update server named by the configuration
    /// value "UpdateServer": the server's provided/version.txt gives the code-set version it offers,
    /// provided/update.json its rows, one member per table ({"table": [{"column": value, ...}, ...]}),
    /// which replace the rows of those tables.
    /// </summary>
    public class clsProvidedUpdater
    {
        /// <summary>True after CheckForUpdate when the server offers a newer code-set version.</summary>
        public bool UpdateAvailable { get; private set; }

        private static string Download(string file)
        {
            string site = new MibemexConfiguration().GetValue("UpdateServer", false, false);
            if (!site.StartsWith("http"))
            {
                throw new WebException("No update server is set (configuration value UpdateServer).");
            }
            using (var client = new WebClient())
            {
                return client.DownloadString(site.TrimEnd('/') + "/provided/" + file);
            }
        }

        /// <summary>
        /// Compares the server's code-set version with the Provided database's. A failure (no
        /// server, no database) is logged and leaves UpdateAvailable false.
        /// </summary>
        public void CheckForUpdate()
        {
            UpdateAvailable = false;
            try
            {
                UpdateAvailable = GetOfferedVersion() != null;
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
            }
        }

        /// <summary>
        /// The version the server offers when it is newer than the installed one, else null.
        /// </summary>
        private static string GetOfferedVersion()
        {
            string offered = Download("version.txt").Trim();
            return new Version(offered) > new Version(GetInstalledVersion()) ? offered : null;
        }

        private static NpgsqlConnection OpenProvided()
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
            var connection = new NpgsqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        private static string GetInstalledVersion()
        {
            using (var connection = OpenProvided())
            using (var command = new NpgsqlCommand("SELECT version FROM databaseversion", connection))
            {
                return (string)command.ExecuteScalar();
            }
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        /// <summary>
        /// Replaces the rows of each table in the update, and the database version, in one
        /// transaction. Tables are emptied last first and filled first to last, so a table
        /// comes after the tables it refers to.
        /// </summary>
        private static void Apply(JObject update, string version)
        {
            List<JProperty> tables = update.Properties().ToList();
            using (var connection = OpenProvided())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (JProperty table in Enumerable.Reverse(tables))
                {
                    new NpgsqlCommand("DELETE FROM " + Quote(table.Name), connection, transaction).ExecuteNonQuery();
                }
                foreach (JProperty table in tables)
                {
                    foreach (JObject row in table.Value.Children<JObject>())
                    {
                        List<JProperty> columns = row.Properties().ToList();
                        var command = new NpgsqlCommand("INSERT INTO " + Quote(table.Name) + " (" + string.Join(", ", columns.Select(c => Quote(c.Name)))
                            + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", connection, transaction);
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Sent untyped, so the server reads the text as the column's type.
                            object value = columns[i].Value.Type == JTokenType.Null ? (object)DBNull.Value : (string)columns[i].Value;
                            command.Parameters.Add(new NpgsqlParameter("p" + i, NpgsqlDbType.Unknown) { Value = value });
                        }
                        command.ExecuteNonQuery();
                    }
                }
                var versionCommand = new NpgsqlCommand("UPDATE databaseversion SET version = @version", connection, transaction);
                versionCommand.Parameters.AddWithValue("version", version);
                versionCommand.ExecuteNonQuery();
                transaction.Commit();
            }
        }

        private static DialogInfo Message(DialogType type, string reason, string message) => new DialogInfo
        {
            DlgButtons = type == DialogType.Question ? DialogButtons.YesNo : DialogButtons.OK,
            DlgProduct = DialogProduct.Mibemex,
            DlgType = type,
            DlgTitle = "Mibemex Code Set Update",
            DlgReason = reason,
            DlgMessage = message
        };

        /// <summary>
        /// Downloads and applies the offered code sets once the user agrees. di is a message to
        /// show (null for none); wasAborted asks the program to restart, so that it loads the new
        /// code sets; error reports a failure or a declined update. With neither di nor error,
        /// there was no newer version.
        /// </summary>
        public void RunUpdateProcess(Form owner, clsLoadingImage loadingImage, out bool wasAborted, out bool error, out DialogInfo di)
        {
            wasAborted = false;
            error = false;
            di = null;
            string offered;
            try
            {
                offered = GetOfferedVersion();
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                error = true;
                di = Message(DialogType.Error, "The code-set version could not be checked.", ex.Message);
                return;
            }
            if (offered == null)
            {
                return;
            }

            loadingImage?.CloseWorkingImage();
            using (frmError question = new frmError(Message(DialogType.Question, "Code sets version " + offered + " are available.",
                "Install them now? Mibemex restarts afterwards to load them.")))
            {
                if (question.ShowDialog(owner) != DialogResult.Yes)
                {
                    error = true;
                    return;
                }
            }

            loadingImage?.ShowWorkingImage(false);
            try
            {
                // Dates stay text, as the file has them.
                Apply(JsonConvert.DeserializeObject<JObject>(Download("update.json"), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }), offered);
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                error = true;
                di = Message(DialogType.Error, "The code sets could not be updated; they are as they were.", ex.Message);
                return;
            }
            wasAborted = true;
            di = Message(DialogType.Success, "The code sets were updated to version " + offered + ".", "Mibemex restarts now to load them.");
        }
    }
}
