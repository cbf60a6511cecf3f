namespace Mibemex.UIControls.Reports
{
    /// <summary>
    /// A grid screen whose layout and filters a saved report option can set.
    /// </summary>
    public interface iReportable
    {
    }
}
