using System;
using System.Text.RegularExpressions;
using Mibemex.DataAccess.Office.PointPreferences;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        static readonly Regex ampersReg = new Regex("&");

        /// <summary>"Last, First", or whichever part is present; "" when neither is.</summary>
        private static string GetNameText(string last, string first)
        {
            if (string.IsNullOrWhiteSpace(last)) return (first ?? "").Trim();
            if (string.IsNullOrWhiteSpace(first)) return last.Trim();
            return last.Trim() + ", " + first.Trim();
        }

        private int CalculatePoints(clsPointPreferencesData points, OfficeServer.VisitMaster visit, string variance)
        {
            throw new NotImplementedException("visit points");
        }
    }
}
