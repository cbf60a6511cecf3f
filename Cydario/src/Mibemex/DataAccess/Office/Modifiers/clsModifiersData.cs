/*
 * A plain property bag for one modifier, filled from and copied into the database row by
 * Modifiers. Revision and RevisionDate travel with it unchanged.
 */
using System;

namespace Mibemex.DataAccess.Office.Modifiers
{
    /// <summary>
    /// A modifier of an office.
    /// </summary>
    public class clsModifiersData
    {
        public string ModifierID { get; set; }
        public string OfficeID { get; set; }
        public string Modifier { get; set; }
        public string Description { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
    }
}
