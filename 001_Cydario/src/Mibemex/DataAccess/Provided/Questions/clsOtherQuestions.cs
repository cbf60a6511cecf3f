using System;
using System.Collections.Generic;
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
            throw new NotImplementedException("Provided code sets");
        }

        /// <summary>
        /// The questions of a question type in effect on a date for a service type, highest number first.
        /// </summary>
        public static List<clsOtherQuestionsData> GetOtherQuestionsByTypeDescending(int questionTypeID, DateTime date, clsServiceTypesData serviceType, bool typeAllowed, bool problemWithDocumentation)
        {
            throw new NotImplementedException("Provided code sets");
        }
    }
}
