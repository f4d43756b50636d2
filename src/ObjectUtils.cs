using System;
using System.Reflection;
using Cybebex.BL;

namespace Cybebex
{
	public class ObjectUtils
	{
		public ObjectUtils()
		{
		}
		
		public static void MapObjectPropertyValues(Object e1, Object e2)
		{
			PropertyInfo[] properties = e1.GetType().GetProperties();
			
			foreach(PropertyInfo pi in properties)
			{
				if(e2.GetType().GetProperty(pi.Name) != null)
				{
					try
					{
						pi.SetValue(e1, e2.GetType().GetProperty(pi.Name).GetValue(e2, null), null);
					}
					catch(Exception)
					{
						// do nothing
					}
				}
			}
		}
	}
}
