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
        /// <summary>The risk table's category and level (1 minimal to 4 high); 0 when none is given.</summary>
        public int RiskCategoryID { get; set; }
        public int RiskLevelID { get; set; }
    }
}
