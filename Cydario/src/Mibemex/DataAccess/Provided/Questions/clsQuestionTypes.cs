/*
 * Reads every question-type row from the Provided database and copies it into plain data objects,
 * sorted by question type and then by service type. Each read of the property opens and disposes
 * its own context, so every access queries the database again, and the returned list stays usable
 * after the context is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.Questions
{
    /// <summary>
    /// The question types of the provided code sets.
    /// </summary>
    public static class clsQuestionTypes
    {
        /// <summary>One row per question type and service type, by question type.</summary>
        public static List<clsQuestionTypesData> QuestionTypes
        {
            get
            {
                using (efProvided ef_Provided = new clsProvided().GetEntity())
                {
                    // The first ToList runs the sorted query, so the mapping into
                    // clsQuestionTypesData happens in memory on rows already loaded.
                    return ef_Provided.QuestionTypes.OrderBy(o => o.QuestionTypeID).ThenBy(o => o.ServiceTypeID).ToList()
                        .Select(o => new clsQuestionTypesData
                        {
                            QuestionTypeID = o.QuestionTypeID,
                            QuestionType = o.QuestionType,
                            Description = o.Description,
                            ServiceTypeID = o.ServiceTypeID,
                            BeginDate = o.BeginDate,
                            EndDate = o.EndDate,
                            MasterID = o.MasterID,
                            Priority = o.Priority
                        }).ToList();
                }
            }
        }
    }
}
