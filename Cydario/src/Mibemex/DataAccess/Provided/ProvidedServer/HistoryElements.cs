/*
 * Holds a history element, keyed by HistoryElementID.
 */
namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class HistoryElements
    {
        public int HistoryElementID { get; set; }
        public string Element { get; set; }
    }
}
