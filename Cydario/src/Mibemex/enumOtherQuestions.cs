namespace Mibemex
{
    /// <summary>
    /// Question type IDs of the Patient screen's other-question tabs.
    /// </summary>
    public enum enumOtherQuestions
    {
        TeachingPhysician = 41
    }
}
