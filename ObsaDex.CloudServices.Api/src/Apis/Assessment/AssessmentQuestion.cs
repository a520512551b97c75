/*
 * One assessment question with its answers and value equality. It adds a check on answer count and
 * a bit-flag form of the correct answer for choice questions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentQuestion : IEquatable<AssessmentQuestion>
    {
        /// <summary>
        /// IsOverMaxNumberAnswers becomes true at 17 answers; exactly 16 is allowed.
        /// </summary>
        private const int _maxAnswerCount = 16;

        public int Id { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public QuestionType Type { get; set; }

        public int ElapsedTimeMilliseconds { get; set; }

        public string Text { get; set; }

        public List<AssessmentAnswer> Answers { get; set; }

        public int? CorrectAnswerIndex { get; set; }
        
        public bool IsDeleted { get; set; }

        public bool IsOverMaxNumberAnswers
        {
            get
            {
                return Answers.Count > _maxAnswerCount;
            }
        }

        public AssessmentQuestion()
        {
            // Answers starts empty, so the count check and SequenceEqual have a list even when no
            // answers are set.
            Answers = new List<AssessmentAnswer>();
        }

        public string CorrectAnswerIndexBitShifted
        {
            get
            {
                if (!HasChoices())
                {
                    return String.Empty;

                }
                // Gives the correct index as a single set bit written in decimal: index 0 gives
                // "1" and index 2 gives "4". A missing index gives "0", and questions without
                // choices return an empty string.
                return CorrectAnswerIndex == null ? "0" : (1 << CorrectAnswerIndex).ToString();
            }
        }

        public bool HasChoices()
        {
            return Type == QuestionType.MultipleChoice || Type == QuestionType.TrueFalse;
        }

        public bool Equals(AssessmentQuestion other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Answers compare element by element in order, so the same answers in another order
            // make two questions unequal.
            return Id == other.Id 
                && Type == other.Type
                && ElapsedTimeMilliseconds == other.ElapsedTimeMilliseconds
                && String.Equals(Text, other.Text)
                && Answers.SequenceEqual(other.Answers)
                && CorrectAnswerIndex == other.CorrectAnswerIndex
                && IsDeleted.Equals(other.IsDeleted);
        }
    }
}
