namespace Cybebex.SAL.Responses
{
	using Cybebex.BL.Constants;

	public class SaveRunResponse : AResponse
	{
		public int id_run { get; set; }
		public bool CanBeExpert { get; set; }
		public UserStatus userStatus { get; set; }
	}
}
