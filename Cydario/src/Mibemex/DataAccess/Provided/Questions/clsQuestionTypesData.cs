using System;

namespace Mibemex.DataAccess.Provided.Questions
{
    /// <summary>
    /// A question type (a tab of questions on the patient screen) and the service types and dates it applies to.
    /// </summary>
    public class clsQuestionTypesData
    {
        public int QuestionTypeID { get; set; }
        public string QuestionType { get; set; }
        public string Description { get; set; }
        public int ServiceTypeID { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string MasterID { get; set; }
        public bool Priority { get; set; }
    }
}
