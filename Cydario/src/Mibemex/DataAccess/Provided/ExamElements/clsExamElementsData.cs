using System;

namespace Mibemex.DataAccess.Provided.ExamElements
{
    /// <summary>
    /// An exam element (bullet) of the provided code sets.
    /// </summary>
    public class clsExamElementsData
    {
        public int ExamElementID { get; set; }
        public int ExamTypeID { get; set; }
        public string Element { get; set; }
        public int Ordinal { get; set; }
        /// <summary>The body area or organ system it belongs to; none when it is one of its own.</summary>
        public int? SystemAreaID { get; set; }
    }
}
