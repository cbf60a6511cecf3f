using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Payors
{
    /// <summary>
    /// Reads and writes the payors of the office database.
    /// </summary>
    public class Payors
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's payors, or with revisedAfter only those revised since then.</summary>
        public IEnumerable<clsPayorsData> GetPayors(string officeID, DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<OfficeServer.Payors> rows = ef_Office.Payors.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                return rows.ToList().Select(o => (clsPayorsData)o).ToList();
            }
        }

        /// <summary>The rows with this payor ID in the two offices.</summary>
        public IEnumerable<clsPayorsData> GetComparablePayors(string payorID, string sourceOfficeID, string destOfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Payors.Where(o => o.PayorID == payorID && (o.OfficeID == sourceOfficeID || o.OfficeID == destOfficeID)).ToList().Select(o => (clsPayorsData)o).ToList();
            }
        }

        /// <summary>Adds the payor, or updates it when the office has it already.</summary>
        public void SavePayor(clsPayorsData payor)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.Payors row = ef_Office.Payors.FirstOrDefault(o => o.OfficeID == payor.OfficeID && o.PayorID == payor.PayorID);
                if (row == null)
                {
                    ef_Office.Payors.Add(payor.CopyTo(new OfficeServer.Payors()));
                }
                else
                {
                    payor.CopyTo(row);
                }
                ef_Office.SaveChanges();
            }
        }
    }
}
