/*
 * Pairs a provided exam element with a visit-level exam element record built from it, for use as a
 * list entry tag. The parameterless constructor leaves ID and both records unset.
 */
using Mibemex.DataAccess.Office.VisitExamElements;
using Mibemex.DataAccess.Provided.ExamElements;
using System.Dynamic;
using System.Net.Configuration;
using Mibemex.DataAccess.Provided.ExamTypes;

namespace Cydario.Exam
{
    public class ExamListViewTag
    {
        public int ID;
        public Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData ExamElementData;
        public Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData Data;

        public ExamListViewTag()
        {

        }

        public ExamListViewTag(Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData ProvidedExamElementData)
        {
            // The visit record copies only the element and type IDs. VisitID stays null, so the
            // record is not tied to any visit, and ID is not set here.
            Data = new Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData
            {
                ExamElementID = ProvidedExamElementData.ExamElementID,
                ExamTypeID = ProvidedExamElementData.ExamTypeID,
                VisitID = null
            };
            ExamElementData = ProvidedExamElementData;
        }
    }
}
