/*
 * Response type carrying the user's Name.
 */
namespace Cybebex.SAL.Responses
{
	public class UpdateUserResponse : AResponse
	{
		public string Name { get; set; }
	}
}
