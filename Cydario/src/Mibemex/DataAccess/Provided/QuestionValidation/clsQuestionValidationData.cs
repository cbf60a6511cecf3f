namespace Mibemex.DataAccess.Provided.QuestionValidation
{
    /// <summary>
    /// The outcome of a question type's answers: passed or not (null while undecided), the validation text, and the codes to use on success or failure.
    /// </summary>
    public class clsQuestionValidationData
    {
        public bool? Result { get; set; }
        public string ValidationString { get; set; }
        public string Success { get; set; }
        public string Fail { get; set; }
    }
}
