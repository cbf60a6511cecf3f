namespace Mibemex.DataAccess.Provided.QuestionTypes
{
    /// <summary>
    /// Question-type data of the provided code sets (the patient screen imports it statically).
    /// </summary>
    public class clsQuestionTypeData
    {
    }
}
