using System;
using Mibemex;
using Npgsql;

namespace Cydario.Tests.DataAccess
{
    /// <summary>
    /// Points the office connection variables at a new database on the local PostgreSQL (created on
    /// first use by the program's own code) and drops it on Dispose.
    /// </summary>
    public sealed class OfficeDatabase : IDisposable
    {
        const string Server = "Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=postgres";
        readonly string name = "test_" + Guid.NewGuid().ToString("N");

        public OfficeDatabase()
        {
            MibemexVariables.SetData("OfficePath", "localhost,5432");
            MibemexVariables.SetData("OfficeDatabase", name);
            MibemexVariables.SetData("OfficeUsername", "mibemex");
            MibemexVariables.SetData("OfficePassword", "mibemex");
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            using (var c = new NpgsqlConnection(Server))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand("DROP DATABASE IF EXISTS \"" + name + "\"", c)) cmd.ExecuteNonQuery();
            }
        }
    }
}
