namespace Cybebex.BL {
	/// <summary>
	/// A new account; its property names are the form fields of registerUser.php.
	/// </summary>
	public class UserPostData {
		/// <summary>
		/// The property names must stay as they are, lowercase and snake_case, because they are the
		/// posted field names.
		/// </summary>
		public string email { get; set; }
		public string password { get; set; }
		public string facebook_id { get; set; }
		public string firstname { get; set; }
		public string lastname { get; set; }
		public string language { get; set; }
		public int id_country { get; set; }
		public string state { get; set; }
		public bool optin { get; set; }
	}
}
