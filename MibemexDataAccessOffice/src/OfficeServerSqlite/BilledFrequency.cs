namespace OfficeServerSqlite
{
    /// <summary>The billed frequency row of the SQLite office copy: the office database's own record.</summary>
    public class BilledFrequency : OfficeServer.BilledFrequency
    {
    }
}
