/*
 * Reads a public property named Instance by reflection, returning null when it is absent or not a
 * T.
 */
using System;
using System.Reflection;

public static class ObjectTypeHelper
{
    public static T Cast<T>(this Java.Lang.Object obj) where T : class
    {
        PropertyInfo propertyInfo = obj.GetType().GetProperty("Instance");
        return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
    }
}
