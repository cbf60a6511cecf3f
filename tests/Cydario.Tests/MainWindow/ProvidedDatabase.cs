/*
 * The constructor creates and loads the database and Dispose drops it, so callers hold it in a
 * using block. Because the name carries a new GUID, two test runs never share a database.
 */
using System;
using System.IO;
using Mibemex;
using Npgsql;

namespace Cydario.Tests.MainWindow
{
    /// <summary>
    /// A new Provided database on the local PostgreSQL loaded from the shipped data file
    /// (Data/Provided.sql), pointed at by the Provided* connection variables; dropped on Dispose.
    /// </summary>
    public sealed class ProvidedDatabase : IDisposable
    {
        const string Server = "Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=";
        public readonly string Name = "test_provided_" + Guid.NewGuid().ToString("N");

        public ProvidedDatabase()
        {
            // CREATE DATABASE cannot target the database being created, so it runs through the
            // postgres maintenance database.
            Run("postgres", "CREATE DATABASE \"" + Name + "\"");
            // The script is read from the test output folder, so Data/Provided.sql must be copied
            // next to the test assembly.
            Run(Name, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Provided.sql")));
            MibemexVariables.SetData("ProvidedPath", "localhost,5432");
            MibemexVariables.SetData("ProvidedDatabase", Name);
            MibemexVariables.SetData("ProvidedUsername", "mibemex");
            MibemexVariables.SetData("ProvidedPassword", "mibemex");
        }

        static void Run(string database, string sql)
        {
            using (var c = new NpgsqlConnection(Server + database))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Pooled connections keep sessions open on the database, and PostgreSQL will not drop
            // a database that has open sessions, so the pools are cleared first.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "DROP DATABASE IF EXISTS \"" + Name + "\"");
        }
    }
}
