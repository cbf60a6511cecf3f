/*
 * Holds a question type for one service type. The key pairs QuestionTypeID with ServiceTypeID, so
 * one type ID can appear under several service types.
 */
using System;

namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class QuestionTypes
    {
        public int QuestionTypeID { get; set; }
        public int ServiceTypeID { get; set; }
        public string QuestionType { get; set; }
        public string Description { get; set; }
        public string MasterID { get; set; }
        public bool Priority { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
