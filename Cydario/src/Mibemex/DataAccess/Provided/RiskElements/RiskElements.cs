/*
 * Reads the risk elements in element order and joins each one, in memory, to its level row to fill
 * in a category and a level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.RiskElements
{
    /// <summary>
    /// Reads the risk elements of the provided code sets.
    /// </summary>
    public class RiskElements
    {
        public IEnumerable<clsRiskElementsData> GetRiskElements()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // Levels are keyed by ElementID, and ToDictionary throws if two level rows share
                // an element id. An element with no level row gets 0 for both its category and its
                // level.
                var levels = ef_Provided.RiskElementLevels.ToList().ToDictionary(o => o.ElementID);
                return ef_Provided.RiskElements.OrderBy(o => o.ElementID).ToList()
                    .Select(o => new clsRiskElementsData
                    {
                        ElementID = o.ElementID, Element = o.Element, BeginDate = o.BeginDate, EndDate = o.EndDate,
                        RiskCategoryID = levels.TryGetValue(o.ElementID, out var l) ? l.CategoryID : 0,
                        RiskLevelID = levels.TryGetValue(o.ElementID, out var m) ? m.LevelID : 0
                    })
                    .ToList();
            }
        }
    }
}
