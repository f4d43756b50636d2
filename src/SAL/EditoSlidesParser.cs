namespace Cybebex.SAL
{
	using RestSharp;
	using Cybebex.BL;
	using Cybebex.Constants;

	/// <summary>
	/// Posts to getEditoSlides.php; the parameters come from setting Type.
	/// </summary>
	public class EditoSlidesParser : AParser<Responses.EditoSlidesResponse>
	{
		private EditoSlidesType _type;

		public EditoSlidesParser () 
		{
			_request = new RestRequest("getEditoSlides.php", Method.POST);
		}

		/// <summary>
		/// The set of slides to load; setting it adds the request's parameters.
		/// </summary>
		public EditoSlidesType Type
		{
			get { return _type; }
			// Each set appends type and the current user's language, so setting it twice sends
			// both values. UserManager.User must be set first.
			set
			{
				_type = value;
				addParam("type", (int)value);
				addParam("language", WelvoLorEngine.Instance.UserManager.User.Language);
			}
		}
	}
}
