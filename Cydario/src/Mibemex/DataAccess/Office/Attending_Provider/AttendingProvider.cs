using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Attending_Provider
{
    /// <summary>
    /// Reads and writes the attending providers of the office database.
    /// </summary>
    public class AttendingProvider
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's providers, or with revisedAfter only those revised since then.</summary>
        public IEnumerable<clsAttendingProviderData> GetAttendingProviders(string officeID, DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<ProvidersAttending> rows = ef_Office.ProvidersAttending.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                return rows.ToList().Select(o => (clsAttendingProviderData)o).ToList();
            }
        }

        /// <summary>The rows with this provider ID in the two offices.</summary>
        public IEnumerable<clsAttendingProviderData> GetComparableAttendingProviders(string providerID, string sourceOfficeID, string destOfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                List<clsAttendingProviderData> providers = ef_Office.ProvidersAttending.Where(o => o.ProviderID == providerID && (o.OfficeID == sourceOfficeID || o.OfficeID == destOfficeID)).ToList().Select(o => (clsAttendingProviderData)o).ToList();
                // The send reads the fee schedule's name wherever its ID is set.
                providers.ForEach(p => p.FeeSchedule = new FeeSchedules.FeeSchedules().GetFeeScheduleWithoutXML(p.FeeScheduleID));
                return providers;
            }
        }

        /// <summary>Adds the provider, or updates it when the office has it already.</summary>
        public void SaveAttendingProvider(clsAttendingProviderData provider)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ProvidersAttending row = ef_Office.ProvidersAttending.FirstOrDefault(o => o.OfficeID == provider.OfficeID && o.ProviderID == provider.ProviderID);
                if (row == null)
                {
                    ef_Office.ProvidersAttending.Add(provider.CopyTo(new ProvidersAttending()));
                }
                else
                {
                    provider.CopyTo(row);
                }
                ef_Office.SaveChanges();
            }
        }
    }
}
