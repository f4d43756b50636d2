/*
 * Short community run entry with id, title, level and a Schedule string.
 */
namespace Cybebex.SAL.Responses
{
	public class CommunityRunShort
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public string Level { get; set; }
		public string Schedule { get; set; }
	}
}
