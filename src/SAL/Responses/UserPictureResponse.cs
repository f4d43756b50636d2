/*
 * Response type carrying a User.
 */
namespace Cybebex.SAL.Responses
{
	public class UserPictureResponse : AResponse
	{
		public User User { get; set; }
	}
}
