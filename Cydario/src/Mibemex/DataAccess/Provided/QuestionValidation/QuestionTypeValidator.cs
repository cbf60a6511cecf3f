using Mibemex.DataAccess.Provided.ProvidedServer;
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
        private List<QuestionValidations> validations = new List<QuestionValidations>();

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

        /// <summary>Reads the validations of the question type in effect on the visit date.</summary>
        public void GetValidationList(DateTime visitDate, clsServiceTypesData serviceType, int questionTypeID)
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                validations = ef_Provided.QuestionValidations
                    .Where(o => o.QuestionTypeID == questionTypeID && o.BeginDate <= visitDate && o.EndDate >= visitDate)
                    .OrderBy(o => o.Ordinal).ToList();
            }
            Validate();
        }

        public void SetAnswer(int questionNumber, bool? answer)
        {
            answers[questionNumber] = answer;
            Validate();
        }

        /// <summary>
        /// Takes the first validation whose pattern the answers fit (Y yes, N no, - any, by question
        /// number) and reports a change of it.
        /// </summary>
        private void Validate()
        {
            QuestionValidations match = validations.FirstOrDefault(v => v.Answers.Select((c, i) => c == '-' || GetAnswer(i + 1) == (c == 'Y')).All(ok => ok));
            clsQuestionValidationData result = match == null ? null
                : new clsQuestionValidationData { Result = match.Result, ValidationString = match.ValidationString, Success = match.Success, Fail = match.Fail };
            if (result?.ValidationString != validation?.ValidationString || result?.Result != validation?.Result)
            {
                validation = result;
                onValidationChanged?.Invoke(this, validation);
                validationAction?.Invoke(this, validation);
            }
        }

        public bool? GetAnswer(int questionNumber)
        {
            return answers.TryGetValue(questionNumber, out bool? answer) ? answer : null;
        }

        public void Reset()
        {
            answers.Clear();
            Validate();
        }
    }
}
