/*
 * Holds one validation row of a question type, keyed by type, ordinal and begin date.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class QuestionValidations
    {
        public int QuestionTypeID { get; set; }
        public int Ordinal { get; set; }
        public string Answers { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no Result.
        /// </summary>
        public bool? Result { get; set; }
        public string ValidationString { get; set; }
        public string Success { get; set; }
        public string Fail { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
