namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// A tracked value of a visit element: the value it had when the visit was opened and the
    /// value it has now.
    /// </summary>
    public class clsChanges
    {
        public string ElementID { get; set; }
        public object OriginalValue { get; set; }
        public object NewValue { get; set; }

    }
}
