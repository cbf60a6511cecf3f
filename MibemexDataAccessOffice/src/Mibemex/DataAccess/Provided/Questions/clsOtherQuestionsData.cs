namespace Mibemex.DataAccess.Provided.Questions
{
    /// <summary>
    /// A yes/no question of a question type in the provided code sets.
    /// </summary>
    public class clsOtherQuestionsData
    {
        public int Number { get; set; }
        public int QuestionTypeId { get; set; }
        public string MasterID { get; set; }
        public string Question { get; set; }
        public string LabelText { get; set; }
        public bool? Continue { get; set; }
    }
}
