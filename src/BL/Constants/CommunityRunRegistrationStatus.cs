/*
 * Registration states for a community run, numbered 0 to 2.
 */
namespace Cybebex.BL.Constants
{
	public enum CommunityRunRegistrationStatus
	{
		NotRegistered = 0,
		Registered = 1,
		WaitingList = 2
	}
}
