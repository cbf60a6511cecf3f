using Mibemex.DataAccess.Provided.ServiceTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Provided.QuestionValidation
{
    /// <summary>
    /// The answers given on the current visit for one question type, by question number, and the
    /// validation that those answers reach.
    /// </summary>
    public class QuestionTypeValidator
    {
        private readonly Dictionary<int, bool?> answers = new Dictionary<int, bool?>();
        private Action<QuestionTypeValidator, clsQuestionValidationData> validationAction;
        private clsQuestionValidationData validation;

        public event Action<QuestionTypeValidator, clsQuestionValidationData> onValidationChanged;

        public QuestionTypeValidator(int questionTypeID)
        {
            QuestionTypeID = questionTypeID;
        }

        public int QuestionTypeID { get; }

        /// <summary>
        /// True while a tab replays stored answers.
        /// </summary>
        public bool Loading { get; set; }

        public bool TypeIsAllowed { get; set; }

        public string ValidationString => validation?.ValidationString;

        public bool? ValidationPassed => validation?.Result;

        public int YesCount => answers.Values.Count(a => a == true);

        public int NoCount => answers.Values.Count(a => a == false);

        public void SetValidationAction(Action<QuestionTypeValidator, clsQuestionValidationData> action)
        {
            validationAction = action;
        }

        public void GetValidationList(DateTime visitDate, clsServiceTypesData serviceType, int questionTypeID)
        {
            throw new NotImplementedException("Patient screen: question validation");
        }

        public void SetAnswer(int questionNumber, bool? answer)
        {
            answers[questionNumber] = answer;
        }

        public bool? GetAnswer(int questionNumber)
        {
            return answers.TryGetValue(questionNumber, out bool? answer) ? answer : null;
        }

        public void Reset()
        {
            answers.Clear();
        }
    }
}
