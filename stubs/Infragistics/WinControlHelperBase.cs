// Stand-in for Infragistics.Shared.WinControlHelperBase (Infragistics is not available here).
// Only the name exists: frmVisitSummaries.SendDocuments.cs imports it with `using static` and uses no member.
namespace Infragistics.Shared
{
    public class WinControlHelperBase
    {
    }
}
