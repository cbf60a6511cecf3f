using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Mibemex
{
    /// <summary>
    /// How a document or an address is opened with the system's opener. Under Mono on Linux,
    /// Process.Start with shell execute never reaches xdg-open, so there the target is handed to
    /// xdg-open itself, a path (built with backslashes or relative) as the file's real path.
    /// </summary>
    public static class SystemOpener
    {
        public static ProcessStartInfo StartInfo(string target)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return new ProcessStartInfo(target) { UseShellExecute = true };
            }
            if (!Regex.IsMatch(target, "^[A-Za-z][A-Za-z0-9+.-]+:"))
            {
                target = Path.GetFullPath(target.Replace('\\', '/'));
            }
            return new ProcessStartInfo("xdg-open", "\"" + target.Replace("\"", "\\\"") + "\"") { UseShellExecute = false };
        }
    }
}
