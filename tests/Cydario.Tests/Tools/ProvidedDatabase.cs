using System;
using Mibemex;
using Npgsql;

namespace Cydario.Tests.Tools
{
    /// <summary>
    /// A new Provided database on the local PostgreSQL with the code-set version and one code table,
    /// named by the Provided connection variables; dropped on Dispose.
    /// </summary>
    public sealed class ProvidedDatabase : IDisposable
    {
        const string Server = "Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=";
        readonly string name = "test_" + Guid.NewGuid().ToString("N");

        public ProvidedDatabase(string version)
        {
            Execute("postgres", "CREATE DATABASE \"" + name + "\"");
            Execute(name, "CREATE TABLE databaseversion (version text); INSERT INTO databaseversion VALUES ('" + version + "');"
                + "CREATE TABLE \"Modifiers\" (\"Modifier\" text PRIMARY KEY, \"Description\" text, \"EffectiveDate\" date);"
                + "INSERT INTO \"Modifiers\" VALUES ('25', 'Old', '2020-01-01')");
            MibemexVariables.SetData("ProvidedPath", "localhost,5432");
            MibemexVariables.SetData("ProvidedDatabase", name);
            MibemexVariables.SetData("ProvidedUsername", "mibemex");
            MibemexVariables.SetData("ProvidedPassword", "mibemex");
        }

        public object Query(string sql)
        {
            using (var c = new NpgsqlConnection(Server + name))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) return cmd.ExecuteScalar();
            }
        }

        static void Execute(string database, string sql)
        {
            using (var c = new NpgsqlConnection(Server + database))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            Execute("postgres", "DROP DATABASE IF EXISTS \"" + name + "\"");
        }
    }
}
