namespace Cydario.End
{
    /// <summary>
    /// The fee schedule values of one add-on code and how many times it is billed. A class, since
    /// callers pass null for "no add-on".
    /// </summary>
    public class AddonFeeStruct
    {
        public double FacilityFee;
        public double NonFacilityFee;
        public double NonFacilityPERVU;
        public double FacilityPERVU;
        public double WorkRVU;
        public double FacilityTotalRVU;
        public double NonFacilityTotalRVU;
        public double MalpracticeRVU;
        public int multiplier;
    }
}
