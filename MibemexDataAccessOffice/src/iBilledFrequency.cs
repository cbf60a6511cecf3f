namespace Mibemex.DataAccess.Office
{
    /// <summary>Columns of a BilledFrequency row, shared by the server and SQLite entities.</summary>
    public interface iBilledFrequency
    {
        string BilledFrequencyID { get; set; }
        string OfficeID { get; set; }
        string ProviderID { get; set; }
        string SpecialtyID { get; set; }
        string BilledFrequencyListName { get; set; }
        byte[] BilledFrequencyData { get; set; }
    }
}
