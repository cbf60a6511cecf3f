namespace Mibemex.Business.Patient
{
    /// <summary>
    /// How a question's No answer behaves: Yes = unanswered counts as No, YesPlusNo = both
    /// answers are explicit and unanswered stays null.
    /// </summary>
    public enum ButtonState
    {
        None,
        Yes,
        YesPlusNo
    }
}
