using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.UIControls.Reports
{
    /// <summary>
    /// A grid screen whose layout and filters a saved report option can set.
    /// </summary>
    public interface iReportable
    {
        iLoginUser SelectedUser { get; set; }

        void updateControl(clsReportOptionsData thedata, bool OverrideFilter = false, bool OverrideColumnSort = false, bool UseFilteredProviders = false);

        void SuspendGridSave();

        void ResumeGridSave(bool DoSave = false);
    }
}
