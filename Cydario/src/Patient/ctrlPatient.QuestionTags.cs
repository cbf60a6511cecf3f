/*
 * Adds two fixed sets of code strings to the patient control. Also defines OtherQuestionTag, which
 * groups a question type with its controls, tab, yes/no counts and eligibility ranges. AddTypeData
 * appends one range per type record, and the tag displays as the question's description.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.UIControls;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        /// <summary>
        /// The set is static, so every ctrlPatient instance shares it. HashSet lookups need an
        /// exact, case-sensitive match. The second set contains every code in this one, plus more.
        /// </summary>
        private static HashSet<string> GE_Allowed_Codes = new HashSet<string>()
        {
           "99201", "99202", "99203", "99211", "99212", "99213", "G0402", "G0438", "G0439",
        };

        /// <summary>  
        /// List of Allowed Codes for GE
        /// </summary>  
        private static HashSet<string> GE_Allowed_Codes_Corona = new HashSet<string>()
        {
           "99201","99202","99203", "99204", "99205", "99211", "99212", "99213","99214","99215",
           "G0402", "G0438", "G0439",
            "99441","99442","99443","99495","99496","99421","99422","99423","99452","G2010","G2012"
        };
    }
    public class OtherQuestionTag
    {
        public Dictionary<int, ctrlPatientQuestion> Controls;
        public List<int> ServiceTypes;
        public int QuestionTypeID;
        public string TabName;
        public Control TabControl;
        public int NumYes;
        public int NumNo;
        public clsQuestionTypesData Question;
        public List<QuestionEligibilityRange> Eligibility = new List<QuestionEligibilityRange>();
        /// <summary>
        /// Each call adds a new range even when an identical one already exists, so repeated type
        /// records produce duplicate entries.
        /// </summary>
        public void AddTypeData(clsQuestionTypesData data)
        {
            Eligibility.Add(new QuestionEligibilityRange(data.ServiceTypeID, data.BeginDate, data.EndDate));
        }
        /// <summary>
        /// WinForms list controls call ToString to show an item, so the tag appears as its
        /// description. Question must be set before the tag is displayed.
        /// </summary>
        public override string ToString()
        {
            return Question.Description;
        }
        /// <summary>
        /// Gives the same text as ToString when written as (string)tag.
        /// </summary>
        public static explicit operator string(OtherQuestionTag tag)
        {
            return tag.Question.Description;
        }
        /// <summary>
        /// Values are fixed at construction. The two constructors fill the same fields, one from a
        /// type record and one from separate values.
        /// </summary>
        public class QuestionEligibilityRange
        {
            public int ServiceTypeID { get; }
            public DateTime BeginDate { get; }
            public DateTime EndDate { get; }
            public QuestionEligibilityRange(clsQuestionTypesData data)
            {
                ServiceTypeID = data.ServiceTypeID;
                BeginDate = data.BeginDate;
                EndDate = data.EndDate;
            }
            public QuestionEligibilityRange(int serviceID, DateTime begin, DateTime end)
            {
                ServiceTypeID = serviceID;
                BeginDate = begin;
                EndDate = end;
            }
        }
    }
}
