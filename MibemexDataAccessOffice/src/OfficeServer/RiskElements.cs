/*
 * Server row for one office risk element: a description with category and level numbers, an
 * archive flag, and a revision number and date.
 */
using System;

namespace OfficeServer
{
    public class RiskElements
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
