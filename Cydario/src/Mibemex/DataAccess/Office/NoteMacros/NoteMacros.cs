/*
 * Loads, adds, overwrites and deletes note-macro rows, each call in its own short-lived context
 * from clsOffice. Reads fetch rows with ToList first and only then apply the explicit conversion
 * to clsNoteMacrosData in memory. Writes go through CopyTo, so add and update store the same set
 * of fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.NoteMacros
{
    /// <summary>
    /// Reads and writes note macros (issues and recommendations texts).
    /// </summary>
    public class NoteMacros
    {
        private readonly clsOffice cls_Office = new clsOffice();

        public List<clsNoteMacrosData> GetNoteMacros(List<string> noteMacroIDs)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // An empty ID list gives an empty result. IDs with no row are simply left out, and
                // the order follows the database, not the list.
                return ef_Office.NoteMacros.Where(o => noteMacroIDs.Contains(o.NoteMacroID)).ToList().Select(o => (clsNoteMacrosData)o).ToList();
            }
        }

        /// <summary>The macros with this name in the two offices.</summary>
        public IEnumerable<clsNoteMacrosData> GetComparableNoteMacros(string macroName, string sourceOfficeID, string destOfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Rows from either office come back together so the caller can compare them.
                // Passing the same ID for both offices returns only that office's rows.
                return ef_Office.NoteMacros.Where(o => o.MacroName == macroName && (o.OfficeID == sourceOfficeID || o.OfficeID == destOfficeID)).ToList().Select(o => (clsNoteMacrosData)o).ToList();
            }
        }

        public void AddNoteMacro(clsNoteMacrosData noteMacro)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ef_Office.NoteMacros.Add(CopyTo(noteMacro, new OfficeServer.NoteMacros()));
                ef_Office.SaveChanges();
            }
        }

        /// <summary>Writes the macro over the stored one with its ID; throws when there is none.</summary>
        public void UpdateNoteMacro(clsNoteMacrosData noteMacro)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no stored macro has this ID, before
                // anything is saved.
                CopyTo(noteMacro, ef_Office.NoteMacros.First(o => o.NoteMacroID == noteMacro.NoteMacroID));
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Copies every field, the ID included, and returns the same row so AddNoteMacro can pass
        /// the result straight to Add.
        /// </summary>
        private static OfficeServer.NoteMacros CopyTo(clsNoteMacrosData data, OfficeServer.NoteMacros row)
        {
            row.NoteMacroID = data.NoteMacroID;
            row.OfficeID = data.OfficeID;
            row.MacroTypeID = data.MacroTypeID;
            row.MacroName = data.MacroName;
            row.MacroContents = data.MacroContents;
            row.Revision = data.Revision;
            row.RevisionDate = data.RevisionDate;
            return row;
        }
    
        /// <summary>The office's macros.</summary>
        public List<clsNoteMacrosData> GetOfficeNoteMacros(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.NoteMacros.Where(o => o.OfficeID == officeID).ToList().Select(o => (clsNoteMacrosData)o).ToList();
            }
        }

        public void DeleteNoteMacro(string noteMacroID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // As in UpdateNoteMacro, an unknown ID makes First throw and nothing is removed.
                ef_Office.NoteMacros.Remove(ef_Office.NoteMacros.First(o => o.NoteMacroID == noteMacroID));
                ef_Office.SaveChanges();
            }
        }
}
}
