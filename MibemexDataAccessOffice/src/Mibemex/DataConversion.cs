using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Mibemex
{
    public static class DataConversion
    {
        /// <summary>DateTime.MinValue when the value is not a date.</summary>
        public static DateTime ToDateTime(this object value)
        {
            if (value is DateTime d) return d;
            return DateTime.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), out d) ? d : DateTime.MinValue;
        }

        /// <summary>Dates in an import file: the usual written forms; DateTime.MinValue when unreadable.</summary>
        public static DateTime ToDateFromImport(object value)
        {
            if (value is DateTime d) return d;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim();
            string[] formats = { "M/d/yyyy", "M/d/yy", "yyyy-MM-dd", "yyyyMMdd", "M-d-yyyy", "M/d/yyyy h:mm:ss tt", "M/d/yyyy H:mm" };
            if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            return DateTime.TryParse(s, out d) ? d : DateTime.MinValue;
        }

        /// <summary>-1 when the value is not a whole number.</summary>
        public static int ToInteger(object value)
        {
            try { return Convert.ToInt32(value, CultureInfo.CurrentCulture); }
            catch { return -1; }
        }

        /// <summary>0 when the value is not a number.</summary>
        public static double ToDouble(object value)
        {
            if (value is IConvertible c && !(value is string))
            {
                try { return c.ToDouble(CultureInfo.CurrentCulture); } catch { return 0; }
            }
            return double.TryParse(Convert.ToString(value), NumberStyles.Any, CultureInfo.CurrentCulture, out double r) ? r : 0;
        }

        /// <summary>True for a true bool, "true", "yes", "y" or a non-zero number; false otherwise.</summary>
        public static bool ToBoolean(object value)
        {
            if (value is bool b) return b;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim().ToLowerInvariant();
            if (string.IsNullOrEmpty(s)) return false;
            if (s == "true" || s == "yes" || s == "y") return true;
            return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out double n) && n != 0;
        }

        public static byte[] StringToGZip(string text)
        {
            using (var output = new MemoryStream())
            {
                using (var zip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
                    zip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }

        public static string GZipToString(byte[] data)
        {
            if (data == null || data.Length == 0) return "";
            using (var zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>An element with one child element per name, holding the matching value.</summary>
        public static XElement ToXElement(string name, string[] names, object[] values)
        {
            return new XElement(name, names.Select((n, i) => new XElement(n, values[i])));
        }

        /// <summary>Escapes text for use inside XML markup.</summary>
        public static string escapeString(string text)
        {
            return SecurityElement.Escape(text);
        }
    }
}
