/*
 * Server row for one office note macro; clsNoteMacrosData is built from it by an explicit cast
 * copying all seven fields.
 */
namespace OfficeServer
{
    public class NoteMacros
    {
        public string NoteMacroID { get; set; }
        public int MacroTypeID { get; set; }
        public string MacroName { get; set; }
        public string MacroContents { get; set; }
        public string OfficeID { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
