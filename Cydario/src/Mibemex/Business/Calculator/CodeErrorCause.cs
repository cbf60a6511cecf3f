namespace Mibemex.Business.Calculator
{
    /// <summary>
    /// Why the code calculator met no code; the End screen's Code Help explains each.
    /// </summary>
    public enum CodeErrorCause
    {
        None,
        NoCodesForServiceType,
        NoPatient,
        NotEligible,
        AspectsOfWork,
        ClinicalFactors,
        Time,
        NoPatientAge,
        InitialBypassAnswer,
        SpecialtyQuestions,
        PrimaryCareNoTime
    }
}
