using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.Addons
{
    /// <summary>
    /// Reads the add-on codes of the provided code sets.
    /// </summary>
    public class Addons
    {
        public IEnumerable<clsAddonData> getAddons()
        {
            throw new NotImplementedException("Provided code sets");
        }
    }
}
