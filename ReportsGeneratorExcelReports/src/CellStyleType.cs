/*
 * Cell looks the stylesheet offers; a value's position picks its block of eight formats.
 */
namespace ReportsGenerator.ExcelReports
{
    public enum CellStyleType
    {
        Default,
        Header,
        Centered,
        PercentCentered,
        ProviderHeaderCell
    }
}
