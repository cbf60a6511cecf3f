using System;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.PointPreferences
{
    public class clsPointPreferencesData
    {
        public string PercentagesXML { get; set; }

        public static implicit operator clsPointPreferencesData(OfficeServer.PointPreferences orig)
        {
            if (orig is null) return null;
            return new clsPointPreferencesData { PercentagesXML = orig.PercentagesXML };
        }

        /// <summary>
        /// The points a visit's variance is worth under the office's preferences (PercentagesXML
        /// VisitPoints: Accurate for 0, OffByOne for ±1, OffByMore for a larger one, WrongCategory
        /// otherwise; 10, 5, 0 and 0 without them).
        /// </summary>
        public static int PointsFor(clsPointPreferencesData points, string variance)
        {
            XElement values = points?.PercentagesXML == null ? null : XDocument.Parse(points.PercentagesXML).Root.Element("VisitPoints");
            int Value(string name, int fallback) => values?.Attribute(name) == null ? fallback : DataConversion.ToInteger(values.Attribute(name).Value);
            if (!int.TryParse(variance, out int steps))
                return Value("WrongCategory", 0);
            return steps == 0 ? Value("Accurate", 10) : Math.Abs(steps) == 1 ? Value("OffByOne", 5) : Value("OffByMore", 0);
        }
    }
}
