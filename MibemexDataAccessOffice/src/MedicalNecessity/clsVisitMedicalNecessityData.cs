namespace Mibemex.DataAccess.Office.MedicalNecessity
{
    /// <summary>
    /// The answer to one medical-necessity question of a visit.
    /// </summary>
    public class clsVisitMedicalNecessityData
    {
        public string VisitID { get; set; }
        public int QuestionNumber { get; set; }
        public bool Selection { get; set; }
    }
}
