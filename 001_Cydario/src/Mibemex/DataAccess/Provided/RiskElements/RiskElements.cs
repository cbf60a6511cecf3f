using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.RiskElements
{
    /// <summary>
    /// Reads the risk elements of the provided code sets.
    /// </summary>
    public class RiskElements
    {
        public IEnumerable<clsRiskElementsData> GetRiskElements()
        {
            throw new NotImplementedException("Provided code sets");
        }
    }
}
