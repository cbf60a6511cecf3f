/*
 * Reads and saves an office's requesting providers, each call in its own context from clsOffice.
 * Queries stay IQueryable so the optional date filter runs in the database. They are then
 * materialized with ToList before the explicit conversion to clsProvidersRequestingData runs in
 * memory. SaveProvider treats office plus provider ID as the identity of a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.ProvidersRequesting
{
    /// <summary>
    /// Reads and writes the requesting providers of the office database.
    /// </summary>
    public class ProvidersRequesting
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's requesting providers revised after the given time (all without one).</summary>
        public IEnumerable<clsProvidersRequestingData> GetProviderRequesting(string officeID, DateTime? revisedAfter)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<OfficeServer.ProvidersRequesting> rows = ef_Office.ProvidersRequesting.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    // The comparison is strictly later: a row revised exactly at revisedAfter is
                    // not returned, so a caller passing its last seen RevisionDate gets only newer
                    // rows.
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                return rows.ToList().Select(o => (clsProvidersRequestingData)o).ToList();
            }
        }

        public IEnumerable<clsProvidersRequestingData> GetProvidersRequesting(string officeID)
        {
            // Passing null skips the date filter and gives every row of the office.
            return GetProviderRequesting(officeID, null);
        }

        /// <summary>The rows with this provider ID in the two offices.</summary>
        public IEnumerable<clsProvidersRequestingData> GetComparableRequestingProviders(string providerID, string sourceOfficeID, string destOfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.ProvidersRequesting.Where(o => o.ProviderID == providerID && (o.OfficeID == sourceOfficeID || o.OfficeID == destOfficeID)).ToList().Select(o => (clsProvidersRequestingData)o).ToList();
            }
        }

        /// <summary>Adds the provider, or updates it when the office has it already.</summary>
        public void SaveProvider(clsProvidersRequestingData provider)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // The same provider ID in another office is a separate row and is left alone.
                OfficeServer.ProvidersRequesting row = ef_Office.ProvidersRequesting.FirstOrDefault(o => o.OfficeID == provider.OfficeID && o.ProviderID == provider.ProviderID);
                if (row == null)
                {
                    // The data object's CopyTo fills the new row, and its result is what gets
                    // added.
                    ef_Office.ProvidersRequesting.Add(provider.CopyTo(new OfficeServer.ProvidersRequesting()));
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
