namespace OfficeServerSqlite
{
    /// <summary>The report options row of the SQLite office copy: the office database's own record.</summary>
    public class ReportOptions : OfficeServer.ReportOptions
    {
    }
}
