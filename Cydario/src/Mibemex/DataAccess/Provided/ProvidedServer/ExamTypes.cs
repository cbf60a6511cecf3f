/*
 * Holds an exam type, keyed by ExamTypeID.
 */
namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class ExamTypes
    {
        public int ExamTypeID { get; set; }
        public string ExamType { get; set; }
    }
}
