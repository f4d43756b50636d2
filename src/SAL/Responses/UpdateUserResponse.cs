namespace Cybebex.SAL.Responses
{
	public class UpdateUserResponse : AResponse
	{
	}
}
