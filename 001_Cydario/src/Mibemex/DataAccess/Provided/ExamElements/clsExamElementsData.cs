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
    }
}
