/*
 * Returns every procedure code, sorted by code and wrapped for display with its dates.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.Procedures
{
    /// <summary>
    /// Reads the procedure codes (other than E/M) of the provided code sets.
    /// </summary>
    public class Procedures
    {
        public List<clsProcedureDisplay> GetProcedures()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // A code may have several rows with different begin dates, since the key pairs
                // code and begin date; all of those rows are returned.
                return ef_Provided.Procedures.OrderBy(o => o.Code).ToList().Select(o => new clsProcedureDisplay
                {
                    Data = new clsProceduresData { Code = o.Code, Description = o.Description, BeginDate = o.BeginDate, EndDate = o.EndDate },
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate
                }).ToList();
            }
        }
    }
}
