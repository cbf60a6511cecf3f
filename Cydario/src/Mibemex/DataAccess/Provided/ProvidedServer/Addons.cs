/*
 * Holds an add-on code row, keyed by Code alone. Unlike the other code tables, it holds one row
 * per code regardless of dates, and getAddons copies these fields.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class Addons
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string GroupID { get; set; }
        public int MinimumInterval { get; set; }
        public int MaximumMultiplier { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
