using System;

namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
    /// <summary>
    /// An ICD diagnosis code of the provided code sets.
    /// </summary>
    public class clsDiagnosisCodesData
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public int Version { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
