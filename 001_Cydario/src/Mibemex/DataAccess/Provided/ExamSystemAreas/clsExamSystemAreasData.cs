namespace Mibemex.DataAccess.Provided.ExamSystemAreas
{
    /// <summary>
    /// A body area or organ system of an exam type.
    /// </summary>
    public class clsExamSystemAreasData
    {
    }
}
