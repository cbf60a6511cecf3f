/*
 * Returns every add-on code, sorted by code, each with the list of primary codes it is linked to
 * in AddonPrimaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.Addons
{
    /// <summary>
    /// Reads the add-on codes of the provided code sets.
    /// </summary>
    public class Addons
    {
        public IEnumerable<clsAddonData> getAddons()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // All links are read once and grouped in memory. A code with no links gets an
                // empty list, never null, because a lookup returns an empty group for a missing
                // key.
                ILookup<string, string> primaries = ef_Provided.AddonPrimaries.ToList().ToLookup(o => o.AddonCode, o => o.PrimaryCode);
                return ef_Provided.Addons.OrderBy(o => o.Code).ToList().Select(o => new clsAddonData
                {
                    Code = o.Code,
                    Description = o.Description,
                    GroupID = o.GroupID,
                    MinimumInterval = o.MinimumInterval,
                    MaximumMultiplier = o.MaximumMultiplier,
                    AddonFor = primaries[o.Code].ToList(),
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate
                }).ToList();
            }
        }
    }
}
