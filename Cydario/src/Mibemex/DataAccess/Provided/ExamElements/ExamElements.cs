/*
 * Reads the exam reference tables, each sorted so callers can list them in display order: types by
 * ID, areas by type then ordinal, and elements by type, area and ordinal. Each method uses its own
 * context and returns plain data objects that remain valid after the context is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ExamSystemAreas;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.ExamElements
{
    /// <summary>
    /// Reads the exam types, their body areas/organ systems and their elements of the provided code sets.
    /// </summary>
    public class ExamElements
    {
        public List<clsExamTypesData> GetExamTypes()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                return ef_Provided.ExamTypes.OrderBy(o => o.ExamTypeID).ToList()
                    .Select(o => new clsExamTypesData { ExamTypeID = o.ExamTypeID, ExamType = o.ExamType }).ToList();
            }
        }

        public List<clsExamSystemAreasData> GetSystemAreas()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // The area's Ordinal orders the query but is not copied to the result.
                return ef_Provided.ExamSystemAreas.OrderBy(o => o.ExamTypeID).ThenBy(o => o.Ordinal).ToList()
                    .Select(o => new clsExamSystemAreasData { SystemAreaID = o.SystemAreaID, ExamTypeID = o.ExamTypeID, SystemArea = o.SystemArea }).ToList();
            }
        }

        public List<clsExamElementsData> GetExamElements()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // Because elements are sorted by type first, the elements of one area stay
                // together within their type. SystemAreaID may be null for elements that have no
                // area.
                return ef_Provided.ExamElements.OrderBy(o => o.ExamTypeID).ThenBy(o => o.SystemAreaID).ThenBy(o => o.Ordinal).ToList()
                    .Select(o => new clsExamElementsData { ExamElementID = o.ExamElementID, ExamTypeID = o.ExamTypeID, Element = o.Element, Ordinal = o.Ordinal, SystemAreaID = o.SystemAreaID }).ToList();
            }
        }
    }
}
