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
    }
}
