/*
 * Maps a user status to a translated label and to its color and grey pictogram resource ids, using
 * the beginner values for any status not listed.
 */
using Cybebex.BL.Constants;

namespace Cybebex
{
	internal class UserUtils
	{
		public UserUtils ()
		{
		}
		
		/// <summary>
		/// Asks TranslationManager for the tag and passes the label as the default text. Example:
		/// Guide gives tag "user-status-guide" with default "CITYTRAIL™ GUIDE".
		/// </summary>
		public static string UserStatusTrad(UserStatus status)
		{
			string tag, defaultTrad;
			switch (status)
			{
			case UserStatus.Beginner:
				tag = "user-status-beginner";
				defaultTrad = "CITYTRAIL™ BEGINNER";
				break;
			case UserStatus.Explorer:
				tag = "user-status-explorer";
				defaultTrad = "CITYTRAIL™ EXPLORER";
				break;
			case UserStatus.Guide:
				tag = "user-status-guide";
				defaultTrad = "CITYTRAIL™ GUIDE";
				break;
			case UserStatus.Expert:
				tag = "user-status-expert";
				defaultTrad = "CITYTRAIL™ EXPERT";
				break;
			default:
				tag = "user-status-beginner";
				defaultTrad = "CITYTRAIL™ BEGINNER";
				break;
			}
			
			return BL.TranslationManager.GetTranslation(tag, defaultTrad);
		}
		
		public static int UserStatusDrawable(UserStatus status)
		{
			int drawable = Resource.Drawable.picto_beginner;
			switch (status)
			{
			case UserStatus.Beginner:
				drawable = Resource.Drawable.picto_beginner;
				break;
			case UserStatus.Explorer:
				drawable = Resource.Drawable.picto_explorer;
				break;
			case UserStatus.Guide:
				drawable = Resource.Drawable.picto_guide;
				break;
			case UserStatus.Expert:
				drawable = Resource.Drawable.picto_expert;
				break;
			default:
				drawable = Resource.Drawable.picto_beginner;
				break;
			}
			
			return drawable;
		}
		
		/// <summary>
		/// Same mapping as UserStatusDrawable, but to the picto_author_ pictograms.
		/// </summary>
		public static int UserStatusGreyDrawable(UserStatus status)
		{
			int drawable = Resource.Drawable.picto_author_beginner;
			switch (status)
			{
			case UserStatus.Beginner:
				drawable = Resource.Drawable.picto_author_beginner;
				break;
			case UserStatus.Explorer:
				drawable = Resource.Drawable.picto_author_explorer;
				break;
			case UserStatus.Guide:
				drawable = Resource.Drawable.picto_author_guide;
				break;
			case UserStatus.Expert:
				drawable = Resource.Drawable.picto_author_expert;
				break;
			default:
				drawable = Resource.Drawable.picto_author_beginner;
				break;
			}
			
			return drawable;
		}
	}
}
