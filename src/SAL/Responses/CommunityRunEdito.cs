/*
 * CommunityRunEdito entry: an id, a title and a full DateTime.
 */
namespace Cybebex.SAL.Responses
{
	using System;

	public class CommunityRunEdito
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public DateTime DateTime { get; set; }
	}
}
