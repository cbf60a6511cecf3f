namespace Mibemex.UIControls
{
    /// <summary>
    /// A screen that changes when the program runs as a report viewer only, and that the
    /// InteliNote editor can drive.
    /// </summary>
    public interface iReportViewer
    {
        void HandleReportViewer(bool ReportViewerEnabled);
    }
}
