namespace OfficeServer
{
    public class NoteMacros
    {
        public string NoteMacroID { get; set; }
        public int MacroTypeID { get; set; }
        public string MacroName { get; set; }
        public string MacroContents { get; set; }
    }
}
