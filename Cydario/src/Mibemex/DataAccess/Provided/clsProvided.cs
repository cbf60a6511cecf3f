using Microsoft.EntityFrameworkCore;
using Mibemex.DataAccess.Provided.ProvidedServer;
using Npgsql;

namespace Mibemex.DataAccess.Provided
{
    /// <summary>
    /// Opens the Provided database (the reference code sets) named by the connection variables
    /// ProvidedPath ("host" or "host,port"), ProvidedDatabase, ProvidedUsername and ProvidedPassword.
    /// Its rows come from the Provided data file that the setup step loads; the program only reads them.
    /// </summary>
    public class clsProvided
    {
        public efProvided GetEntity()
        {
            string[] path = (MibemexVariables.GetData<string>("ProvidedPath") ?? "").Split(',');
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = path[0].Trim(),
                Database = MibemexVariables.GetData<string>("ProvidedDatabase"),
                Username = MibemexVariables.GetData<string>("ProvidedUsername"),
                Password = MibemexVariables.GetData<string>("ProvidedPassword")
            };
            if (path.Length > 1) builder.Port = int.Parse(path[1].Trim());
            var entity = new efProvided(builder.ConnectionString);
            entity.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
            return entity;
        }
    }
}
