using System;
using System.Data;
using System.Linq;
using System.Threading;
using Mibemex.DataAccess.Office.Office;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using Mibemex.DataAccess.Office.Attending_Provider;
using OfficeServer;

namespace Mibemex.DataAccess.Office.PointPreferences
{
    /// <summary>
    /// Reads an office's point preferences and the points its providers earned.
    /// </summary>
    public class PointPreferences
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's point preferences, or null when it has none.</summary>
        public clsPointPreferencesData GetPointPreferences(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Set<OfficeServer.PointPreferences>().FirstOrDefault(o => o.OfficeID == officeID);
            }
        }

        /// <summary>
        /// The points each provider of the office earned with visits audited between begin and end
        /// (columns ProviderID, Points and Data, the provider).
        /// A visit earns the points its variance is worth (PercentagesXML VisitPoints: Accurate for 0,
        /// OffByOne for ±1, OffByMore for a larger one, WrongCategory for WC and anything else; 10, 5,
        /// 0 and 0 without them); a visit without a stored variance counts as 0 when the provider's
        /// and the reviewer's codes agree, else as WC. A provider's points are those of their visits
        /// in the period. An end of DateTime.MinValue leaves the period open at the end.
        /// </summary>
        public DataTable GetAppliedPoints(DateTime begin, DateTime end, clsOfficesData office, CancellationTokenSource cancellation)
        {
            DataTable points = new DataTable();
            points.Columns.Add("ProviderID", typeof(string));
            points.Columns.Add("Points", typeof(double));
            points.Columns.Add("Data", typeof(clsAttendingProviderData));
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                var visits = ef_Office.VisitMaster.Where(o => o.OfficeID == office.OfficeID && o.VisitDate >= begin && (end == DateTime.MinValue || o.VisitDate <= end) && o.VisitFinal != null)
                    .Select(o => new { ProviderID = EF.Property<string>(o, "AttendingProviderID"), o.VisitFinal.ProviderCode, o.VisitFinal.UserCode, o.VisitFinal.Variance })
                    .Where(o => o.ProviderID != null).ToList();
                foreach (var provider in visits.GroupBy(o => o.ProviderID))
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        break;
                    }
                    int sum = 0;
                    foreach (var visit in provider)
                    {
                        string variance = string.IsNullOrEmpty(visit.Variance) ? (visit.ProviderCode == visit.UserCode ? "0" : "WC") : visit.Variance;
                        sum += clsPointPreferencesData.PointsFor(office.PointPreferences, variance);
                    }
                    clsAttendingProviderData data = (clsAttendingProviderData)ef_Office.ProvidersAttending.FirstOrDefault(o => o.OfficeID == office.OfficeID && o.ProviderID == provider.Key);
                    points.Rows.Add(provider.Key, sum, data);
                }
            }
            return points;
        }

        /// <summary>Writes the office's point preferences (PercentagesXML), adding them when it has none.</summary>
        public void SavePointPreferences(string officeID, string percentagesXML)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.PointPreferences row = ef_Office.Set<OfficeServer.PointPreferences>().FirstOrDefault(o => o.OfficeID == officeID);
                if (row == null)
                {
                    ef_Office.Add(row = new OfficeServer.PointPreferences { OfficeID = officeID });
                }
                row.PercentagesXML = percentagesXML;
                ef_Office.SaveChanges();
            }
        }
    }
}
