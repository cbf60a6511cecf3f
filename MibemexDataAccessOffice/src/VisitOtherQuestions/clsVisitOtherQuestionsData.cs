using Mibemex.Business.Patient;

namespace Mibemex.DataAccess.Office.VisitOtherQuestions
{
    /// <summary>
    /// The answer a visit gives to one question.
    /// </summary>
    public class clsVisitOtherQuestionsData : iPatientQuestionData
    {
        public string VisitID { get; set; }
        public int QuestionTypeID { get; set; }
        public int QuestionNumber { get; set; }
        public bool? Continue { get; set; }
    }
}
