/*
 * Server row holding one named billed-frequency list, tied to an office, provider and specialty,
 * with its contents kept as raw bytes.
 */
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class BilledFrequency : iBilledFrequency
    {
        public string BilledFrequencyID { get; set; }
        public string OfficeID { get; set; }
        public string ProviderID { get; set; }
        public string SpecialtyID { get; set; }
        public string BilledFrequencyListName { get; set; }
        public byte[] BilledFrequencyData { get; set; }
    }
}
