/*
 * Response type carrying the list of EditoSlidesItem slides.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class EditoSlidesResponse : AResponse
	{
		public List<EditoSlidesItem> Items { get; set; }
	}
}
