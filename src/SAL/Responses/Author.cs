/*
 * Holds an author's full name and UserStatus; spots, trails and community runs each nest one.
 */
namespace Cybebex.SAL.Responses
{
	using Cybebex.BL.Constants;

	public class Author
	{
		public string fullname { get; set; }
		public UserStatus status { get; set; }
	}
}
