using System;

namespace Mibemex.DataAccess.Provided.Procedures
{
    /// <summary>
    /// A procedure (CPT/HCPCS) code of the provided code sets.
    /// </summary>
    public class clsProceduresData
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        public string CodeFirstDisplay => Code + " / " + Description;
        public string DescriptionFirstDisplay => Description + " / " + Code;
    }
}
