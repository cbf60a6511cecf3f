/*
 * Holds one office note macro, built from a server NoteMacros row by an explicit cast that copies
 * all seven fields.
 */
namespace Mibemex.DataAccess.Office.NoteMacros
{
    public class clsNoteMacrosData
    {
        public string NoteMacroID { get; set; }
        public string OfficeID { get; set; }
        public int MacroTypeID { get; set; }
        public string MacroName { get; set; }
        public string MacroContents { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }

        /// <summary>
        /// The row must not be null: there is no null check, so a null row throws
        /// NullReferenceException.
        /// </summary>
        public static explicit operator clsNoteMacrosData(OfficeServer.NoteMacros row)
        {
            return new clsNoteMacrosData
            {
                NoteMacroID = row.NoteMacroID,
                OfficeID = row.OfficeID,
                MacroTypeID = row.MacroTypeID,
                MacroName = row.MacroName,
                MacroContents = row.MacroContents,
                Revision = row.Revision,
                RevisionDate = row.RevisionDate
            };
        }
    }
}
