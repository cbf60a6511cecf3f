/*
 * Holds a non-E/M procedure code row, keyed by code and begin date.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class Procedures
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
