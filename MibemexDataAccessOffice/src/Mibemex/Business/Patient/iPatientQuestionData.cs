namespace Mibemex.Business.Patient
{
    /// <summary>
    /// One answered yes/no question of a visit; Continue is null while unanswered.
    /// </summary>
    public interface iPatientQuestionData
    {
        int QuestionNumber { get; set; }
        bool? Continue { get; set; }
    }
}
