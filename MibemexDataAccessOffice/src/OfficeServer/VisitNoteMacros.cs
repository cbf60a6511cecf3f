namespace OfficeServer
{
    /// <summary>A note macro used in a visit's notes.</summary>
    public class VisitNoteMacros
    {
        public string VisitID { get; set; }
        public string NoteMacroID { get; set; }
        public virtual NoteMacros NoteMacro { get; set; }
    }
}
