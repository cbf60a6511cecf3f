/*
 * Holds a diagnosis code row keyed by code and begin date. IsValid becomes isValid on the display
 * wrapper.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class DiagnosisCodes
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public int Version { get; set; }
        public bool IsValid { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
