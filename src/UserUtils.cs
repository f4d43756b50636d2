using Cybebex.BL.Constants;

namespace Cybebex
{
	internal class UserUtils
	{
		public UserUtils ()
		{
		}
		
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
			int drawable = 2130837740;
			switch (status)
			{
			case UserStatus.Beginner:
				drawable = 2130837740;
				break;
			case UserStatus.Explorer:
				drawable = 2130837744;
				break;
			case UserStatus.Guide:
				drawable = 2130837747;
				break;
			case UserStatus.Expert:
				drawable = 2130837743;
				break;
			default:
				drawable = 2130837740;
				break;
			}
			
			return drawable;
		}
		
		public static int UserStatusGreyDrawable(UserStatus status)
		{
			int drawable = 2130837736;
			switch (status)
			{
			case UserStatus.Beginner:
				drawable = 2130837736;
				break;
			case UserStatus.Explorer:
				drawable = 2130837738;
				break;
			case UserStatus.Guide:
				drawable = 2130837739;
				break;
			case UserStatus.Expert:
				drawable = 2130837737;
				break;
			default:
				drawable = 2130837736;
				break;
			}
			
			return drawable;
		}
	}
}
