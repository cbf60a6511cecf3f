/*
 * Keyed by ElementID alone, so each risk element has exactly one category and level.
 */
namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class RiskElementLevels
    {
        public int ElementID { get; set; }
        public int CategoryID { get; set; }
        public int LevelID { get; set; }
    }
}
