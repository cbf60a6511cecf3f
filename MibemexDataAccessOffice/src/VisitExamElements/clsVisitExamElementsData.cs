namespace Mibemex.DataAccess.Office.VisitExamElements
{
    /// <summary>
    /// An exam element marked on a visit.
    /// </summary>
    public class clsVisitExamElementsData
    {
        public string VisitID { get; set; }
        public int ExamElementID { get; set; }
        public int ExamTypeID { get; set; }
    }
}
