/*
 * Names four kinds of content: run, trail, spot and community run.
 */
namespace Cybebex
{
	public enum ShareContentType
	{
		Run,
		Trail,
		Spot,
		CommunityRun
	}
}
