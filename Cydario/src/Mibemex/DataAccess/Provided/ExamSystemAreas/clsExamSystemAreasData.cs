namespace Mibemex.DataAccess.Provided.ExamSystemAreas
{
    /// <summary>
    /// A body area or organ system of an exam type.
    /// </summary>
    public class clsExamSystemAreasData
    {
        public int SystemAreaID { get; set; }
        public int ExamTypeID { get; set; }
        public string SystemArea { get; set; }
    }
}
