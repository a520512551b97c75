/*
 * FillInTheBlank is 0, so it is the default QuestionType.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public enum QuestionType
	{
		FillInTheBlank,
		ShortAnswer,
		MultipleChoice,
		TrueFalse,
	}
}
