using System;

namespace Mibemex.DataAccess.Office.RiskElements
{
    /// <summary>
    /// A risk element an office added to the provided ones.
    /// </summary>
    public class clsRiskElementsData
    {
        public string RiskElementID { get; set; }
        public string OfficeID { get; set; }
        public string RiskDescription { get; set; }
        public int RiskCategoryID { get; set; }
        public int RiskLevelID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
    }
}
