using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex
{
    /// <summary>
    /// The program's settings: one element per key in an XML file in MibemexVariables.MibemexDirectory.
    /// Values saved with encrypted set go through Mibemex.Encryption.Encryption. Changes reach the file
    /// on SaveChanges, applied to the file as it is then, so other instances' saved keys are kept.
    /// </summary>
    public class MibemexConfiguration
    {
        private static readonly object FileLock = new object();
        private static string FilePath => MibemexVariables.MibemexDirectory + "Mibemex.config";

        private XElement root;
        private readonly HashSet<string> changedKeys = new HashSet<string>();

        public MibemexConfiguration()
        {
            root = Load();
        }

        private static XElement Load()
        {
            lock (FileLock)
            {
                return File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("Configuration");
            }
        }

        /// <summary>Next date the licence is checked with the server; saved at once when set.</summary>
        public DateTime? CheckDate
        {
            get
            {
                return DateTime.TryParseExact(GetValue("CheckDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null;
            }
            set
            {
                SetValue("CheckDate", value?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                SaveChanges();
            }
        }

        /// <summary>Writes the values the program reads at start when they are not set yet.</summary>
        public void EnsureDefaultsSet()
        {
            if (root.Element("ShowSplash") == null) SetValue("ShowSplash", "Y");
            if (root.Element("AutomaticUpdates") == null) SetValue("AutomaticUpdates", "N");
            SaveChanges();
        }

        /// <summary>The stored text, or "" when the key is not set. reload re-reads the file first.</summary>
        public string GetValue(string key, bool encrypted = false, bool reload = false)
        {
            if (reload) root = Load();
            XElement e = root.Element(key);
            if (e == null) return "";
            return encrypted && e.Value != "" ? Encryption.Encryption.Decrypt(e.Value) : e.Value;
        }

        public bool GetBool(string key, bool defaultValue, bool encrypted, bool reload)
        {
            string value = GetValue(key, encrypted, reload);
            return bool.TryParse(value, out bool b) ? b : defaultValue;
        }

        /// <summary>The stored element, or null when the key is not set.</summary>
        public XElement GetXML(string key, bool encrypted)
        {
            XElement e = root.Element(key);
            if (e == null) return null;
            if (encrypted) return XElement.Parse(Encryption.Encryption.Decrypt(e.Value));
            return e.Elements().Select(o => new XElement(o)).FirstOrDefault();
        }

        /// <summary>Stores text, a bool or an XElement under key.</summary>
        public void SetValue(string key, object value, bool encrypted = false)
        {
            XElement e = new XElement(key);
            if (value is XElement x)
            {
                if (encrypted) e.Value = Encryption.Encryption.Encrypt(x.ToString(SaveOptions.DisableFormatting));
                else e.Add(new XElement(x));
            }
            else
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
                e.Value = encrypted ? Encryption.Encryption.Encrypt(text) : text;
            }
            root.Element(key)?.Remove();
            root.Add(e);
            changedKeys.Add(key);
        }

        public void DeleteValue(string key)
        {
            root.Element(key)?.Remove();
            changedKeys.Add(key);
        }

        public void SaveChanges()
        {
            lock (FileLock)
            {
                XElement current = Load();
                foreach (string key in changedKeys)
                {
                    current.Element(key)?.Remove();
                    XElement e = root.Element(key);
                    if (e != null) current.Add(new XElement(e));
                }
                current.Save(FilePath);
                changedKeys.Clear();
                root = current;
            }
        }
    }
}
