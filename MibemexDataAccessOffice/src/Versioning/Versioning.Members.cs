using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>The build of the office database schema this program works with.</summary>
        private const string CurrentVersion = "18.0";

        // The schema is created whole from the EF model (clsOffice.GetEntity), which already holds
        // the build 14 changes, so this step only gives its version statement.
        private String build14(dynamic connection)
        {
            return "UPDATE DatabaseVersion SET Version='14.0';";
        }

        /// <summary>
        /// Throws a mibemexException when the office database is not at the build this program
        /// works with (the login answers it with GenerateVersioningErrorMessage).
        /// </summary>
        public static void CheckDatabaseVersion(efOffice entity)
        {
            string version = entity.DatabaseVersion.AsNoTracking().Select(o => o.Version).FirstOrDefault();
            if (version != CurrentVersion)
            {
                throw new mibemexException("The office database is at version " + (version ?? "(none)") + "; this Mibemex needs version " + CurrentVersion + ".");
            }
        }

        /// <summary>
        /// The dialog that asks whether to bring the office database up to date after a
        /// mibemexException. reason and message replace the default texts when not empty; isRetry
        /// says an update was already run and the database still fails. Yes means run the update.
        /// </summary>
        public static frmError GenerateVersioningErrorMessage(mibemexException exception, string reason, string message, bool isRetry)
        {
            return new frmError(new DialogInfo
            {
                DlgTitle = "Database Version",
                DlgReason = reason != "" ? reason : exception.Message,
                DlgMessage = message != "" ? message : isRetry
                    ? "The database was updated but still does not match this version of Mibemex. Try the update again?"
                    : "The database does not match this version of Mibemex. Update the database now?",
                DlgType = isRetry ? DialogType.Error : DialogType.Question,
                DlgButtons = DialogButtons.YesNo
            })
            {
                e = exception
            };
        }

        /// <summary>
        /// Brings the office database up to date: creates the schema from the model when it is
        /// missing, adds the version row, and runs the build scripts. Returns false when that fails
        /// (with showErrors the error is shown, otherwise logged); finalResult tells whether the
        /// database is now at CurrentVersion.
        /// </summary>
        public static bool RunDatabaseScript(bool showErrors, out bool finalResult)
        {
            finalResult = false;
            try
            {
                using (efOffice entity = new clsOffice().GetEntity(false))
                {
                    if (!entity.DatabaseVersion.Any())
                    {
                        entity.DatabaseVersion.Add(new DatabaseVersion { Version = "0" });
                        entity.SaveChanges();
                    }
                    entity.Database.ExecuteSqlRaw(new Versioning().build18(entity));
                    finalResult = entity.DatabaseVersion.AsNoTracking().Select(o => o.Version).Single() == CurrentVersion;
                }
                return true;
            }
            catch (Exception ex)
            {
                if (showErrors)
                {
                    using (frmError error = new frmError(new DialogInfo
                    {
                        DlgTitle = "Database Version",
                        DlgReason = "The database could not be updated.",
                        DlgMessage = ex.Message,
                        DlgType = DialogType.Error,
                        DlgButtons = DialogButtons.OK
                    })
                    { e = ex })
                    {
                        error.ShowDialog();
                    }
                }
                else
                {
                    frmError.logException(ex);
                }
                return false;
            }
        }
    }
}
