using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.Questions
{
    /// <summary>
    /// The question types of the provided code sets.
    /// </summary>
    public static class clsQuestionTypes
    {
        public static List<clsQuestionTypesData> QuestionTypes
        {
            get { throw new NotImplementedException("Provided code sets"); }
        }
    }
}
