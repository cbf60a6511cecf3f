/*
 * Holds one exam element of an exam type, keyed by ExamElementID.
 */
namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class ExamElements
    {
        public int ExamElementID { get; set; }
        public int ExamTypeID { get; set; }
        public string Element { get; set; }
        public int Ordinal { get; set; }
        /// <summary>
        /// Nullable, because an element need not belong to a system area.
        /// </summary>
        public int? SystemAreaID { get; set; }
    }
}
