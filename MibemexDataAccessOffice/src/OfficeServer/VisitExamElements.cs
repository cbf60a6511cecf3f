/*
 * Records one selected exam element of a visit, stored at most once per visit, exam type and
 * element.
 */
namespace OfficeServer
{
    public class VisitExamElements
    {
        public string VisitID { get; set; }
        public int ExamElementID { get; set; }
        public int ExamTypeID { get; set; }
    }
}
