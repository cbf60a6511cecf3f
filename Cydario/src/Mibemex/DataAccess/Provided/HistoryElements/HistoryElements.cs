/*
 * Returns every history element, sorted by its ID, as data objects read through a context that is
 * disposed before the method returns.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.HistoryElements
{
    /// <summary>
    /// Reads the history elements of the provided code sets.
    /// </summary>
    public class HistoryElements
    {
        public List<clsHistoryElementsData> GetHistoryElements()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // The list is fully built before the context is disposed.
                return ef_Provided.HistoryElements.OrderBy(o => o.HistoryElementID).ToList()
                    .Select(o => new clsHistoryElementsData { HistoryElementID = o.HistoryElementID, Element = o.Element }).ToList();
            }
        }
    }
}
