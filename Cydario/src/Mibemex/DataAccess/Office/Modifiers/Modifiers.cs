/*
 * Gives field-by-field access to an office's modifier rows. Each method opens its own context from
 * the shared clsOffice, runs one query or one SaveChanges, and disposes the context before it
 * returns, so no call depends on another. Reads open the context with GetEntity(true) and writes
 * with GetEntity(false). Rows are copied into clsModifiersData, so callers never hold an entity.
 * Only SetArchive bumps Revision and RevisionDate itself; the other writes store whatever the
 * caller put there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Modifiers
{
    /// <summary>
    /// Reads and writes the modifiers of an office.
    /// </summary>
    public class Modifiers
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's modifier with that code, or null.</summary>
        public clsModifiersData GetModifier(string officeID, string modifier)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // The code is matched within the office, so two offices can each have the same
                // code. If one office has it twice, the first row found wins.
                OfficeServer.Modifiers row = ef_Office.Modifiers.FirstOrDefault(o => o.OfficeID == officeID && o.Modifier == modifier);
                if (row == null)
                {
                    return null;
                }
                return new clsModifiersData
                {
                    ModifierID = row.ModifierID,
                    OfficeID = row.OfficeID,
                    Modifier = row.Modifier,
                    Description = row.Description,
                    Revision = row.Revision,
                    RevisionDate = row.RevisionDate
                };
            }
        }

        /// <summary>The codes of the office's modifiers.</summary>
        public List<string> GetModifierCodes(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Only the codes are selected, and ToList runs the query before the context is
                // disposed. An office with no modifiers gives an empty list.
                return ef_Office.Modifiers.Where(o => o.OfficeID == officeID).Select(o => o.Modifier).ToList();
            }
        }

        public void AddModifier(clsModifiersData modifier)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ef_Office.Modifiers.Add(new OfficeServer.Modifiers
                {
                    ModifierID = modifier.ModifierID,
                    OfficeID = modifier.OfficeID,
                    Modifier = modifier.Modifier,
                    Description = modifier.Description,
                    Revision = modifier.Revision,
                    RevisionDate = modifier.RevisionDate
                });
                ef_Office.SaveChanges();
            }
        }
    
        /// <summary>Archives (or restores) the row, as a new revision.</summary>
        public void SetArchive(string officeID, string id, bool archive)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when the office has no row with this ID,
                // so nothing is saved in that case.
                OfficeServer.Modifiers row = ef_Office.Modifiers.First(o => o.OfficeID == officeID && o.ModifierID == id);
                row.Archive = archive;
                // Each change is a new revision: a row at Revision 3 becomes 4 and gets a fresh
                // timestamp, whether it is being archived or restored.
                row.Revision++;
                row.RevisionDate = Audit_Trail.AuditTrail.GetTimeStamp();
                ef_Office.SaveChanges();
            }
        }

        /// <summary>The IDs of the office's archived rows.</summary>
        public HashSet<string> GetArchivedIDs(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Returned as a set so callers can test many IDs against it cheaply. Both the
                // office and the Archive flag are filtered in the database.
                return new HashSet<string>(ef_Office.Modifiers.Where(o => o.OfficeID == officeID && o.Archive).Select(o => o.ModifierID));
            }
        }
    
        public IEnumerable<clsModifiersData> GetModifiers(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // The first ToList fetches the rows while the context is open. The second builds
                // the data objects at once, so the returned sequence never reaches back into the
                // disposed context.
                return ef_Office.Modifiers.Where(o => o.OfficeID == officeID).ToList().Select(row => new clsModifiersData
                {
                    ModifierID = row.ModifierID,
                    OfficeID = row.OfficeID,
                    Modifier = row.Modifier,
                    Description = row.Description,
                    Revision = row.Revision,
                    RevisionDate = row.RevisionDate
                }).ToList();
            }
        }

        /// <summary>Adds the modifier, or updates it when it exists already.</summary>
        public void SaveModifier(clsModifiersData modifier)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Matched by ModifierID alone, not by office, so an existing row found here has
                // its OfficeID overwritten with the caller's.
                OfficeServer.Modifiers row = ef_Office.Modifiers.FirstOrDefault(o => o.ModifierID == modifier.ModifierID);
                if (row == null)
                {
                    row = new OfficeServer.Modifiers { ModifierID = modifier.ModifierID };
                    ef_Office.Modifiers.Add(row);
                }
                row.OfficeID = modifier.OfficeID;
                row.Modifier = modifier.Modifier;
                row.Description = modifier.Description;
                // Revision and RevisionDate are stored as given; unlike SetArchive, nothing here
                // increments them.
                row.Revision = modifier.Revision;
                row.RevisionDate = modifier.RevisionDate;
                ef_Office.SaveChanges();
            }
        }
}
}
