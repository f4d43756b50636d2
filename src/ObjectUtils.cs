/*
 * Copies public property values from one object onto another, matching properties by name so the
 * two types can differ.
 */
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
		
		public static void MapObjectPropertyValues(Object target, Object source)
		{
			PropertyInfo[] properties = target.GetType().GetProperties();
			
			foreach(PropertyInfo pi in properties)
			{
				if(source.GetType().GetProperty(pi.Name) != null)
				{
					// A failed copy, such as a type mismatch or a read-only target property,
					// leaves that property unchanged and the loop continues.
					try
					{
						pi.SetValue(target, source.GetType().GetProperty(pi.Name).GetValue(source, null), null);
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
