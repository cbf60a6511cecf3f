/*
 * Wraps reads and writes on the office database's fee schedules and their fee-table rows. Each
 * method opens its own context from GetEntity and disposes it before returning. Reads materialize
 * their results inside the using block, so callers get finished lists and not queries on a
 * disposed context. Fee schedules convert to clsFeeScheduleWithoutXMLData by an explicit cast,
 * while fee-table rows are projected field by field. Writes load a row by its ID, then add or
 * change it, and save once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using OfficeServer;

namespace Mibemex.DataAccess.Office.FeeSchedules
{
    /// <summary>
    /// Reads and writes the fee schedules of the office database and their fee tables.
    /// </summary>
    public class FeeSchedules
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's fee schedules, or with revisedAfter only those revised since then.</summary>
        public IEnumerable<clsFeeScheduleWithoutXMLData> GetFeeSchedulesWithoutXML(string officeID, DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<OfficeServer.FeeSchedules> rows = ef_Office.FeeSchedules.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    // The comparison is strictly later, so a schedule revised exactly at
                    // revisedAfter is left out.
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                // The first ToList runs the query, so the cast happens in memory; the second
                // ToList makes the list final before the context is disposed.
                return rows.ToList().Select(o => (clsFeeScheduleWithoutXMLData)o).ToList();
            }
        }

        /// <summary>The fee schedule, or null when there is none with that ID.</summary>
        public clsFeeScheduleWithoutXMLData GetFeeScheduleWithoutXML(string feeScheduleID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return (clsFeeScheduleWithoutXMLData)ef_Office.FeeSchedules.FirstOrDefault(o => o.FeeScheduleID == feeScheduleID);
            }
        }

        /// <summary>The ID of the office's fee schedule with that name, or null.</summary>
        public string GetFeeScheduleID(string officeID, string feeScheduleName)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Without ordering, when two schedules of the office share a name, which ID is
                // returned is not fixed.
                return ef_Office.FeeSchedules.Where(o => o.OfficeID == officeID && o.FeeScheduleName == feeScheduleName).Select(o => o.FeeScheduleID).FirstOrDefault();
            }
        }

        /// <summary>Copies a fee schedule and its fee table from one office to another under a new ID.</summary>
        public void CopyFeeSchedule(string sourceOfficeID, string destOfficeID, string newFeeScheduleID, string feeScheduleID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // AsNoTracking loads a detached copy, so changing its key and adding it inserts a
                // new row and leaves the source unchanged; First throws when the source office has
                // no such schedule.
                OfficeServer.FeeSchedules source = ef_Office.FeeSchedules.AsNoTracking().First(o => o.OfficeID == sourceOfficeID && o.FeeScheduleID == feeScheduleID);
                source.FeeScheduleID = newFeeScheduleID;
                source.OfficeID = destOfficeID;
                ef_Office.FeeSchedules.Add(source);
                // Each fee-table row is copied the same way, as a detached copy with the new ID
                // that is inserted, and the schedule and all its rows are saved together.
                foreach (FeeSchedulesData row in ef_Office.FeeSchedulesData.AsNoTracking().Where(o => o.FeeScheduleID == feeScheduleID).ToList())
                {
                    row.FeeScheduleID = newFeeScheduleID;
                    ef_Office.FeeSchedulesData.Add(row);
                }
                ef_Office.SaveChanges();
            }
        }

        /// <summary>The fee-table rows of the fee schedule for the given codes and modifiers.</summary>
        public List<clsFeeSchedulesDataData> getFeesAndRVUs(IEnumerable<string> codes, IEnumerable<string> modifiers, string feeScheduleID)
        {
            // The inputs become lists so Contains can be translated into the query; a row matches
            // only when both its code and its modifier are listed, for example codes {c1, c2} with
            // modifiers {m1} return only c1/m1 and c2/m1, and an empty list returns nothing.
            List<string> codeList = codes.ToList();
            List<string> modifierList = modifiers.ToList();
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.FeeSchedulesData
                    .Where(o => o.FeeScheduleID == feeScheduleID && codeList.Contains(o.Code) && modifierList.Contains(o.Modifier))
                    .Select(o => new clsFeeSchedulesDataData
                    {
                        FeeScheduleID = o.FeeScheduleID,
                        Code = o.Code,
                        Modifier = o.Modifier,
                        FacilityFee = o.FacilityFee,
                        NonFacilityFee = o.NonFacilityFee,
                        WorkRVU = o.WorkRVU,
                        FacilityPERVU = o.FacilityPERVU,
                        NonFacilityPERVU = o.NonFacilityPERVU,
                        MalpracticeRVU = o.MalpracticeRVU,
                        FacilityTotalRVU = o.FacilityTotalRVU,
                        NonFacilityTotalRVU = o.NonFacilityTotalRVU
                    }).ToList();
            }
        }
    
        /// <summary>Adds the fee schedule, or updates it when it exists already.</summary>
        public void SaveFeeSchedule(clsFeeScheduleWithoutXMLData feeSchedule)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // The lookup uses only the ID, so an existing row found here gets its OfficeID
                // overwritten with the given one.
                OfficeServer.FeeSchedules row = ef_Office.FeeSchedules.FirstOrDefault(o => o.FeeScheduleID == feeSchedule.FeeScheduleID);
                if (row == null)
                {
                    // The new row is tracked with just its key, and the assignments below apply to
                    // a new row and an existing row alike.
                    row = new OfficeServer.FeeSchedules { FeeScheduleID = feeSchedule.FeeScheduleID };
                    ef_Office.FeeSchedules.Add(row);
                }
                row.OfficeID = feeSchedule.OfficeID;
                row.FeeScheduleName = feeSchedule.FeeScheduleName;
                row.Archive = feeSchedule.Archive;
                row.Revision = feeSchedule.Revision;
                row.RevisionDate = feeSchedule.RevisionDate;
                ef_Office.SaveChanges();
            }
        }
}
}
