/*
 * Loads all service types in id order and copies them into data objects. It then links each object
 * to its parent object within the same list, so callers can walk the hierarchy without further
 * queries.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.ServiceTypes
{
    /// <summary>
    /// Reads the service types of the provided code sets, each linked to its parent.
    /// </summary>
    public class ServiceTypes
    {
        public List<clsServiceTypesData> GetServiceTypes()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                List<clsServiceTypesData> services = ef_Provided.ServiceTypes.OrderBy(o => o.ServiceTypeID).ToList().Select(o => new clsServiceTypesData
                {
                    ServiceTypeID = o.ServiceTypeID,
                    ParentID = o.ParentID,
                    ServiceType = o.ServiceType,
                    ServiceLevel = o.ServiceLevel,
                    HistoryScreenID = o.HistoryScreenID,
                    TimeTypeID = (byte)o.TimeTypeID,
                    IsProblemWithDocumentation = o.IsProblemWithDocumentation,
                    HelpText = o.HelpText,
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate
                }).ToList();
                // The lookup is built only after the whole list exists, so a parent that comes
                // later in id order is still found. Duplicate ids would make ToDictionary throw.
                Dictionary<int, clsServiceTypesData> byID = services.ToDictionary(o => o.ServiceTypeID);
                foreach (clsServiceTypesData service in services)
                {
                    // A ParentID that matches no row leaves Parent null, because TryGetValue sets
                    // its out value to null on a miss. A row whose ParentID is its own id becomes
                    // its own parent.
                    byID.TryGetValue(service.ParentID, out clsServiceTypesData parent);
                    service.Parent = parent;
                }
                return services;
            }
        }
    }
}
