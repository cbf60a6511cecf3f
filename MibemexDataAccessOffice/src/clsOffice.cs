using System.Collections.Concurrent;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using OfficeServer;

namespace Mibemex.DataAccess.Office
{
    /// <summary>
    /// Opens the office database named by the connection variables OfficePath ("host" or
    /// "host,port"), OfficeDatabase, OfficeUsername and OfficePassword.
    /// </summary>
    public class clsOffice
    {
        private static readonly ConcurrentDictionary<string, bool> createdDatabases = new ConcurrentDictionary<string, bool>();

        private static string OfficeConnectionString()
        {
            string[] path = (MibemexVariables.GetData<string>("OfficePath") ?? "").Split(',');
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = path[0].Trim(),
                Database = MibemexVariables.GetData<string>("OfficeDatabase"),
                Username = MibemexVariables.GetData<string>("OfficeUsername"),
                Password = MibemexVariables.GetData<string>("OfficePassword")
            };
            if (path.Length > 1) builder.Port = int.Parse(path[1].Trim());
            return builder.ConnectionString;
        }

        /// <summary>
        /// A new context on the office database; the schema is created from the model the first time
        /// a database is opened, with the SendVisits function. noTracking makes its queries read-only.
        /// </summary>
        public efOffice GetEntity(bool noTracking)
        {
            string connectionString = OfficeConnectionString();
            var entity = new efOffice(connectionString);
            if (!createdDatabases.ContainsKey(connectionString))
            {
                if (entity.Database.EnsureCreated())
                {
                    using (var sql = new StreamReader(typeof(clsOffice).Assembly.GetManifestResourceStream("SendVisits.sql")))
                        entity.Database.ExecuteSqlRaw(sql.ReadToEnd());
                }
                createdDatabases[connectionString] = true;
            }
            if (noTracking) entity.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
            return entity;
        }
    }
}
