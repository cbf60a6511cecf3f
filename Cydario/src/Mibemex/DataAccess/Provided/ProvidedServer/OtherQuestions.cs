/*
 * Holds a question of one question type, keyed by type, number and begin date, so each question
 * can hold several dated rows.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class OtherQuestions
    {
        public int QuestionTypeID { get; set; }
        public int Number { get; set; }
        public string MasterID { get; set; }
        public string Question { get; set; }
        public string LabelText { get; set; }
        /// <summary>
        /// Nullable, so a question may have no Continue value at all.
        /// </summary>
        public bool? Continue { get; set; }
        public bool ProblemWithDocumentation { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
