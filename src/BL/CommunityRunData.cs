/*
 * Plain data holder for a community run: its id and its title.
 */
using Cybebex.BL;
using Cybebex.SAL.Responses;

namespace Cybebex.BL
{
    public class CommunityRunData {
		public CommunityRunData() {
		}

		public int Id { get; set; }
		public string Title {get;set;}
	}
}
