/*
 * Holds a service type, keyed by ServiceTypeID. ParentID is a plain int, not nullable, and
 * efProvided declares no relation from it to another row.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class ServiceTypes
    {
        public int ServiceTypeID { get; set; }
        public int ParentID { get; set; }
        public string ServiceType { get; set; }
        public int ServiceLevel { get; set; }
        public int HistoryScreenID { get; set; }
        public short TimeTypeID { get; set; }
        public bool IsProblemWithDocumentation { get; set; }
        public string HelpText { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
