/*
 * Groups the TranslationTimestamp and CityTimestamp lists that a ConfigResponse carries.
 */
namespace Cybebex.SAL.Responses
{
	using System.Collections.Generic;

	public class ConfigTimestamps
	{
		public List<TranslationTimestamp> translations { get; set; }
		public List<CityTimestamp> cities { get; set; }
	}
}
