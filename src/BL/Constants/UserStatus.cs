/*
 * User levels, from UnLogged 0 up to Expert 4.
 */
namespace Cybebex.BL.Constants
{
	public enum UserStatus
	{
		UnLogged = 0,
		Beginner = 1,
		Explorer = 2,
		Guide = 3,
		Expert = 4
	}
}
