/*
 * Error detail: a numeric code, a description text and an ErrorType value in codeError.
 */
namespace Cybebex.SAL.Responses
{
	public class ResponseError
	{
		public int code { get; set; }
		public string description { get; set; }
		public ErrorType codeError { get; set; }
	}
}
