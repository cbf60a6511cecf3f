namespace Mibemex.DataAccess.Office.Calculations
{
    /// <summary>Fee and RVU sums of a visit for the provider and the reviewer (user).</summary>
    public class FeeRVUData
    {
        public decimal ProviderFee { get; set; }
        public decimal ProviderRVU { get; set; }
        public decimal UserFee { get; set; }
        public decimal UserRVU { get; set; }
    }
}
