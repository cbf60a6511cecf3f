/*
 * Holds an E/M code row for one service type, keyed by code, service type and begin date.
 * Established and New are flags.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class CPTCodes
    {
        public string Code { get; set; }
        public int ServiceTypeID { get; set; }
        public string Description { get; set; }
        public bool Established { get; set; }
        public bool New { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
