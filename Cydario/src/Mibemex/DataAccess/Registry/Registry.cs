/*
 * Thin helpers over the current user's registry hive: plain string reads and writes, plus an
 * encrypted write and a decrypting read that falls back to a default.
 */
namespace Mibemex.DataAccess.Registry
{
    /// <summary>
    /// Values under HKEY_CURRENT_USER (Mono keeps them under the home folder). A missing value
    /// reads as null.
    /// </summary>
    public static class Registry
    {
        public static string GetKeyValue(string key, string name)
        {
            using (var regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
            {
                // A missing key and a missing value both give null. A stored value that is not a
                // string comes back as its ToString text.
                return regKey?.GetValue(name)?.ToString();
            }
        }

        public static void SetKeyValue(string key, string name, string value)
        {
            using (var regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
            {
                // CreateSubKey opens the key or creates it, parents included. A null value is
                // stored as an empty string, so it later reads back as empty, not as null.
                regKey.SetValue(name, value ?? "");
            }
        }

        public static void SetEncrypted(string key, string name, string value)
        {
            SetKeyValue(key, name, Mibemex.Encryption.Encryption.Encrypt(value));
        }

        public static string GetDecryptedOrDefault(string key, string name, string defaultValue)
        {
            string value = GetKeyValue(key, name);
            // Missing and empty values both return the default without trying to decrypt.
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            try
            {
                return Mibemex.Encryption.Encryption.Decrypt(value);
            }
            catch
            {
                // Any decryption failure also yields the default, so a value that cannot be
                // decrypted reads as if it were absent.
                return defaultValue;
            }
        }
    }
}
