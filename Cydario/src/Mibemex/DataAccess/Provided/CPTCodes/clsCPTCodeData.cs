using System;

namespace Mibemex.DataAccess.Provided.CPTCodes
{
    /// <summary>
    /// An E/M code of the provided code sets and the service type it belongs to.
    /// </summary>
    public class clsCPTCodeData
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public int ServiceTypeID { get; set; }
        public bool Established { get; set; }
        public bool New { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        public override string ToString()
        {
            return Code;
        }
    }
}
