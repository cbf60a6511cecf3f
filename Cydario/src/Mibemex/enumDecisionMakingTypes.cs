namespace Mibemex
{
    /// <summary>
    /// Element categories of decision making points: categories above AMAMedicalDecisionMaking
    /// belong to the AMA decision screen, the others to the Marshfield screen.
    /// </summary>
    public enum enumDecisionMakingTypes
    {
        AMAMedicalDecisionMaking = 4,
        AMAContributingFactor = 5
    }
}
