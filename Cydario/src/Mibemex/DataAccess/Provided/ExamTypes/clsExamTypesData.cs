namespace Mibemex.DataAccess.Provided.ExamTypes
{
    /// <summary>
    /// An exam type (1995, 1997 general, 1997 single system, …) of the provided code sets.
    /// </summary>
    public class clsExamTypesData
    {
        public int ExamTypeID { get; set; }
        public string ExamType { get; set; }
    }
}
