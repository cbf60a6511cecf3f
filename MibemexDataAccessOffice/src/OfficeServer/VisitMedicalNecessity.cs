/*
 * Stores the Selection flag of one numbered medical-necessity question, one row per question per
 * visit.
 */
namespace OfficeServer
{
    public class VisitMedicalNecessity
    {
        public string VisitID { get; set; }
        public int QuestionNumber { get; set; }
        public bool Selection { get; set; }
    }
}
