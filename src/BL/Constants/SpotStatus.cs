/*
 * The status that SpotData.Status derives from ownership and approval.
 */
namespace Cybebex.BL.Constants
{
	public enum SpotStatus
	{
		Regular = 0,
		Approved = 1,
		AddedByUser = 2
	}
}
