using System;

namespace Mibemex.DataAccess.Provided.RiskElements
{
    /// <summary>
    /// A risk element of the provided code sets.
    /// </summary>
    public class clsRiskElementsData
    {
        public int ElementID { get; set; }
        public string Element { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
