using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.DataAccess.Provided.Questions
{
    /// <summary>
    /// Reads the yes/no questions of the provided code sets.
    /// </summary>
    public static class clsOtherQuestions
    {
        /// <summary>The questions in effect on a date.</summary>
        public static List<clsOtherQuestionsData> GetOtherQuestionsByDate(DateTime date)
        {
            return Read(o => o.BeginDate <= date && o.EndDate >= date).OrderBy(o => o.QuestionTypeId).ThenBy(o => o.Number).ToList();
        }

        /// <summary>
        /// The questions of a question type in effect on a date for a service type, highest number first.
        /// Where the type is not allowed for the service, a "problem with documentation" service still
        /// gets the type's questions marked for it; otherwise there are none.
        /// </summary>
        public static List<clsOtherQuestionsData> GetOtherQuestionsByTypeDescending(int questionTypeID, DateTime date, clsServiceTypesData serviceType, bool typeAllowed, bool problemWithDocumentation)
        {
            if (!typeAllowed && !problemWithDocumentation)
            {
                return new List<clsOtherQuestionsData>();
            }
            return Read(o => o.QuestionTypeID == questionTypeID && o.BeginDate <= date && o.EndDate >= date && (typeAllowed || o.ProblemWithDocumentation))
                .OrderByDescending(o => o.Number).ToList();
        }

        private static IEnumerable<clsOtherQuestionsData> Read(System.Linq.Expressions.Expression<Func<OtherQuestions, bool>> filter)
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                return ef_Provided.OtherQuestions.Where(filter).ToList().Select(o => new clsOtherQuestionsData
                {
                    Number = o.Number,
                    QuestionTypeId = o.QuestionTypeID,
                    MasterID = o.MasterID,
                    Question = o.Question,
                    LabelText = o.LabelText,
                    Continue = o.Continue
                }).ToList();
            }
        }
    }
}
