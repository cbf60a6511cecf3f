using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Mibemex.DataAccess.Downloader
{
    /// <summary>
    /// Reads the changelog (changelog.json, a list of ChangeData, newest first) from the update
    /// server named by the configuration value "UpdateServer".
    /// </summary>
    public class clsChangelog
    {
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

        private static Version CurrentVersion => Assembly.GetEntryAssembly()?.GetName().Version ?? new Version();

        private static List<ChangeData> GetChangelog()
        {
            string site = new MibemexConfiguration().GetValue("UpdateServer", false, false);
            if (!site.StartsWith("http"))
            {
                throw new WebException("No update server is set (configuration value UpdateServer).");
            }
            using (var client = new WebClient())
            {
                return JsonConvert.DeserializeObject<List<ChangeData>>(client.DownloadString(site + "/changelog.json"));
            }
        }

        /// <summary>
        /// The newest release above the running version, or null when there is none or the
        /// changelog could not be read (then WasError is set).
        /// </summary>
        public ChangeData GetUpdateNotificationData()
        {
            try
            {
                WasError = false;
                return GetChangelog().FirstOrDefault(c => Version.TryParse(c.version, out Version v) && v > CurrentVersion);
            }
            catch (Exception ex)
            {
                WasError = true;
                Dialog.frmError.logException(ex);
                return null;
            }
        }

        /// <summary>
        /// The releases up to the running version, newest first.
        /// </summary>
        public List<ChangeData> GetPastChanges()
        {
            return GetChangelog().Where(c => Version.TryParse(c.version, out Version v) && v <= CurrentVersion).ToList();
        }

        /// <summary>
        /// True when the changelog has notes for the running version.
        /// </summary>
        public static bool ShouldShowNotice()
        {
            try
            {
                return GetChangelog().Any(c => Version.TryParse(c.version, out Version v) && v == CurrentVersion);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
