/*
 * Stores a visit's answer to one question, unique per question type and number. Continue is
 * nullable, so it can hold no answer.
 */
namespace OfficeServer
{
    public class VisitOtherQuestions
    {
        public string VisitID { get; set; }
        public int QuestionTypeID { get; set; }
        public int QuestionNumber { get; set; }
        public bool? Continue { get; set; }
    }
}
