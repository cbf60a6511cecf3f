/*
 * Holds one procedure line of a visit with its code, modifier, fee, RVU and units. Its key is
 * VisitID, Provider and Ordinal, so the same Ordinal can appear once for each Provider value. Its
 * diagnoses are linked through that same three-part key.
 */
using Mibemex.DataAccess.Office.VisitProcedures;

namespace OfficeServer
{
    public class VisitProcedures : iBaseVisitProcedure
    {
        public string VisitID { get; set; }
        public bool Provider { get; set; }
        public int Ordinal { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string modifier { get; set; }
        public decimal fee { get; set; }
        public decimal RVU { get; set; }
        public int Units { get; set; }
        public bool SingleProcedure { get; set; }
        public virtual System.Collections.Generic.ICollection<VisitDiagnosis> VisitDiagnosis { get; set; } = new System.Collections.Generic.HashSet<VisitDiagnosis>();
    }
}
