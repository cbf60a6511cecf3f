namespace Mibemex.UIControls.Reports
{
    /// <summary>
    /// The totals of a report's rows.
    /// </summary>
    public class summary
    {
    }
}
