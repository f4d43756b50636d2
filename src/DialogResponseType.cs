/*
 * Ways an alert dialog can end, handed to the alert's callback.
 */
namespace Cybebex
{
	public enum DialogResponseType
	{
		Positive,
		Negative,
		Neutral,
		Closed
	}
}
