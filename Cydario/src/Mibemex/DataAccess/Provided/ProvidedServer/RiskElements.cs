/*
 * Holds a risk element row, keyed by ElementID, with its begin and end dates.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class RiskElements
    {
        public int ElementID { get; set; }
        public string Element { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
