/*
 * Base of web service responses, holding the error node they share.
 */
namespace Cybebex.SAL.Responses
{
	public class AResponse
	{
		public ResponseError error { get; set; }
	}
}
