using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Residents
{
    /// <summary>
    /// Reads and writes the residents of the office database.
    /// </summary>
    public class Residents
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's residents, or with revisedAfter only those revised since then.</summary>
        public IEnumerable<clsResidentsData> GetResidents(string officeID, DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<OfficeServer.Residents> rows = ef_Office.Residents.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                return rows.ToList().Select(o => (clsResidentsData)o).ToList();
            }
        }

        /// <summary>The rows with this resident ID in the two offices.</summary>
        public IEnumerable<clsResidentsData> GetComparableResidents(string residentID, string sourceOfficeID, string destOfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Residents.Where(o => o.ResidentID == residentID && (o.OfficeID == sourceOfficeID || o.OfficeID == destOfficeID)).ToList().Select(o => (clsResidentsData)o).ToList();
            }
        }

        /// <summary>Adds the resident, or updates it when the office has it already.</summary>
        public void SaveResident(clsResidentsData resident)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Residents row = ef_Office.Residents.FirstOrDefault(o => o.OfficeID == resident.OfficeID && o.ResidentID == resident.ResidentID);
                if (row == null)
                {
                    ef_Office.Residents.Add(resident.CopyTo(new OfficeServer.Residents()));
                }
                else
                {
                    resident.CopyTo(row);
                }
                ef_Office.SaveChanges();
            }
        }
    }
}
