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
        /// </summary>
        /// A provider's points are the share of their audited visits whose billed code the
        /// auditor's code confirmed, on the scale of the office's PossiblePoints (100 without one).
        /// An end of DateTime.MinValue leaves the period open at the end.
        public DataTable GetAppliedPoints(DateTime begin, DateTime end, clsOfficesData office, CancellationTokenSource cancellation)
        {
            DataTable points = new DataTable();
            points.Columns.Add("ProviderID", typeof(string));
            points.Columns.Add("Points", typeof(double));
            points.Columns.Add("Data", typeof(clsAttendingProviderData));
            XElement possible = office.PointPreferences?.PercentagesXML == null ? null : XDocument.Parse(office.PointPreferences.PercentagesXML).Root.Element("PossiblePoints");
            double scale = possible == null || DataConversion.ToInteger(possible.Value) <= 0 ? 100 : DataConversion.ToInteger(possible.Value);
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                var visits = ef_Office.VisitMaster.Where(o => o.OfficeID == office.OfficeID && o.VisitDate >= begin && (end == DateTime.MinValue || o.VisitDate <= end) && o.VisitFinal != null)
                    .Select(o => new { ProviderID = EF.Property<string>(o, "AttendingProviderID"), o.VisitFinal.ProviderCode, o.VisitFinal.UserCode })
                    .Where(o => o.ProviderID != null).ToList();
                foreach (var provider in visits.GroupBy(o => o.ProviderID))
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        break;
                    }
                    clsAttendingProviderData data = (clsAttendingProviderData)ef_Office.ProvidersAttending.FirstOrDefault(o => o.OfficeID == office.OfficeID && o.ProviderID == provider.Key);
                    points.Rows.Add(provider.Key, scale * provider.Count(o => o.ProviderCode == o.UserCode) / provider.Count(), data);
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
