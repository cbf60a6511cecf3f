/*
 * Holds a system area of one exam type, keyed by SystemAreaID. Ordinal sets its order within the
 * type.
 */
namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class ExamSystemAreas
    {
        public int SystemAreaID { get; set; }
        public int ExamTypeID { get; set; }
        public string SystemArea { get; set; }
        public int Ordinal { get; set; }
    }
}
