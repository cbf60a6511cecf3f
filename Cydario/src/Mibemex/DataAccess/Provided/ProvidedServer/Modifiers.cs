/*
 * Holds a modifier row, keyed by the modifier text alone, with its dates.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class Modifiers
    {
        public string Modifier { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
