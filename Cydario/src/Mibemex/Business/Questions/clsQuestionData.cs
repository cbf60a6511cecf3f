/*
 * Holds one validator per question type ID and answers every question about a type through that
 * lookup. When a type has no validator, reads fall back to null, zero or false and setting an
 * action does nothing, so callers never need to check first.
 */
using Mibemex.DataAccess.Provided.QuestionValidation;
using System;
using System.Collections.Generic;

namespace Mibemex.Business.Questions
{
    /// <summary>
    /// The question-type validators of the current visit, by question type ID.
    /// </summary>
    public class clsQuestionData
    {
        private readonly Dictionary<int, QuestionTypeValidator> validators = new Dictionary<int, QuestionTypeValidator>();

        public void Add(QuestionTypeValidator validator)
        {
            // Indexer assignment, so adding a validator whose QuestionTypeID is already present
            // replaces the earlier one instead of throwing.
            validators[validator.QuestionTypeID] = validator;
        }

        /// <summary>
        /// Null when the question type has no validator.
        /// </summary>
        public QuestionTypeValidator GetValidator(int questionTypeID)
        {
            return validators.TryGetValue(questionTypeID, out QuestionTypeValidator validator) ? validator : null;
        }

        public void SetValidationAction(int questionTypeID, Action<QuestionTypeValidator, clsQuestionValidationData> action)
        {
            // The null-conditional call makes this a silent no-op for an unknown question type.
            GetValidator(questionTypeID)?.SetValidationAction(action);
        }

        public int GetYesCount(int questionTypeID)
        {
            return GetValidator(questionTypeID)?.YesCount ?? 0;
        }

        public int GetNoCount(int questionTypeID)
        {
            return GetValidator(questionTypeID)?.NoCount ?? 0;
        }

        public bool IsValidationPassed(int questionTypeID)
        {
            // Compared with true, so a missing validator reads as not passed.
            return GetValidator(questionTypeID)?.ValidationPassed == true;
        }
    }
}
