/*
 * Sets up the inherited request as a POST to updateUserPicture.php.
 */
using RestSharp;
using Cybebex.SAL.Responses;

namespace Cybebex.SAL
{
	public class UserPictureUploader : AParser<UserPictureResponse>
	{
	    public UserPictureUploader()
	    {
            _request = new RestRequest("updateUserPicture.php", Method.POST);
	    }
	}
}
