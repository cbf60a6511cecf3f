/*
 * Shares values across the whole process through one thread-safe dictionary, which stores each
 * value as object and casts it back to T on read. The program folder is created when the class is
 * first initialized, so code such as frmError.logException can write into it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;

namespace Mibemex
{
    /// <summary>
    /// Process-wide key/value store. Keys ignore letter case; a missing key reads as default(T).
    /// </summary>
    public static class MibemexVariables
    {
        private static readonly ConcurrentDictionary<string, object> data = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The program's folder under the user's home, ending with a separator.</summary>
        public static string MibemexDirectory { get; } = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Mibemex")).FullName + Path.DirectorySeparatorChar;

        public static void SetData<T>(string key, T value)
        {
            data[key] = value;
        }

        public static T GetData<T>(string key)
        {
            // A stored value of another type throws InvalidCastException here, where TryGetData
            // returns false; a stored null reads as default(T).
            return data.TryGetValue(key, out object value) && value != null ? (T)value : default(T);
        }

        public static bool TryGetData<T>(string key, out T value)
        {
            if (data.TryGetValue(key, out object stored) && stored is T typed)
            {
                value = typed;
                return true;
            }
            value = default(T);
            return false;
        }

        public static bool DataExists(string key)
        {
            // True even when the stored value is null.
            return data.ContainsKey(key);
        }

        public static void RemoveData(string key)
        {
            data.TryRemove(key, out _);
        }
    }
}
