namespace Cybebex
{
	/// <summary>
	/// Codes of the web service's error.codeError node (NONE and NO_ERROR are the same value).
	/// </summary>
	public enum ErrorType
	{
		/// <summary>
		/// Zero means no error. NONE is an alias, so a switch can't list both as cases.
		/// </summary>
		NO_ERROR = 0,
		NONE = 0,
		CONNECTION_ERROR = 1,
		INTERNAL_ERROR = 2,
		INCORRECT_USER = 3,
		WRONG_DATA_FORMAT = 4,
		UID_UNKNOWN = 5,
		FACEBOOK_ID_ALREADY_REGISTERED = 6,
		PASSWORD_ALREADY_SENT = 7,
		NO_CITY_ARROUND = 8,
		WAITING_LIST = 9
	}
}
