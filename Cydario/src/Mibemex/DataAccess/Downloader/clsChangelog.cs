using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Newtonsoft.Json;

namespace Mibemex.DataAccess.Downloader
{
    /// <summary>
    /// Reads the changelog (changelog.json, a list of ChangeData) from the update server named by
    /// the configuration value "UpdateServer". Made with an owner, a failure is also shown to the
    /// user; without one it is only logged.
    /// </summary>
    public class clsChangelog
    {
        private const string REGISTRY_KEY = @"Software\Mibemex\Office";

        private readonly clsLoadingImage loadingImage;
        private readonly Form owner;

        public clsChangelog()
        {
        }

        public clsChangelog(clsLoadingImage loadingImage, Form owner)
        {
            this.loadingImage = loadingImage;
            this.owner = owner;
        }

        public bool WasError { get; private set; }

        private static Version CurrentVersion => typeof(clsChangelog).Assembly.GetName().Version;

        /// <summary>
        /// The releases of the changelog, newest first.
        /// </summary>
        private static List<ChangeData> GetChangelog()
        {
            string site = new MibemexConfiguration().GetValue("UpdateServer", false, false);
            if (!site.StartsWith("http"))
            {
                throw new WebException("No update server is set (configuration value UpdateServer).");
            }
            using (var client = new WebClient())
            {
                return JsonConvert.DeserializeObject<List<ChangeData>>(client.DownloadString(site.TrimEnd('/') + "/changelog.json"))
                    .Where(c => Version.TryParse(c.version, out _))
                    .OrderByDescending(c => Version.Parse(c.version))
                    .ToList();
            }
        }

        private void HandleError(Exception ex)
        {
            WasError = true;
            frmError.logException(ex);
            if (owner == null)
            {
                return;
            }
            loadingImage?.CloseWorkingImage();
            using (frmError errorForm = new frmError(new DialogInfo
            {
                DlgButtons = DialogButtons.OK,
                DlgProduct = DialogProduct.Mibemex,
                DlgType = DialogType.Error,
                DlgTitle = "Mibemex Update",
                DlgReason = "The update information could not be read from the update server.",
                DlgMessage = ex.Message
            }))
            {
                errorForm.ShowDialog(owner);
            }
        }

        /// <summary>
        /// The newest release above the running version, or null when there is none or the
        /// changelog could not be read (then WasError is set).
        /// </summary>
        public ChangeData GetUpdateNotificationData()
        {
            WasError = false;
            try
            {
                return GetChangelog().FirstOrDefault(c => Version.Parse(c.version) > CurrentVersion);
            }
            catch (Exception ex)
            {
                HandleError(ex);
                return null;
            }
        }

        /// <summary>
        /// The releases up to the running version, newest first (null when the changelog could not
        /// be read). The newest of them counts as seen from then on.
        /// </summary>
        public List<ChangeData> GetPastChanges()
        {
            WasError = false;
            try
            {
                List<ChangeData> changes = GetChangelog().Where(c => Version.Parse(c.version) <= CurrentVersion).ToList();
                if (changes.Count > 0)
                {
                    Registry.Registry.SetKeyValue(REGISTRY_KEY, "ChangelogSeen", changes[0].version);
                }
                return changes;
            }
            catch (Exception ex)
            {
                HandleError(ex);
                return null;
            }
        }

        /// <summary>
        /// True when the user wants the notice (preference WhatsNewNotify) and the changelog holds
        /// a release up to the running version newer than the one last seen in What's New.
        /// </summary>
        public static bool ShouldShowNotice()
        {
            try
            {
                string notify = new MibemexConfiguration().GetValue("WhatsNewNotify", false, false);
                if (new[] { "false", "n" }.Contains(notify.ToLower()))
                {
                    return false;
                }
                ChangeData newest = GetChangelog().FirstOrDefault(c => Version.Parse(c.version) <= CurrentVersion);
                string seen = Registry.Registry.GetKeyValue(REGISTRY_KEY, "ChangelogSeen");
                return newest != null && (!Version.TryParse(seen, out Version seenVersion) || Version.Parse(newest.version) > seenVersion);
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                return false;
            }
        }
    }
}
