/*
 * Builds a lookup from each enum member's Description attribute text to the member's boxed value,
 * skipping members without that attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Garrolor.NotificationCenter.Config.Core.Method
{
	class EnumDescriptionToString
	{
		public static IDictionary<string, object> GetDict(Type enumType)
		{
			IDictionary<string, object> dict = new Dictionary<string, object>();
			foreach (object val in Enum.GetValues(enumType))
			{
				DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(enumType.GetField(val.ToString()), typeof(DescriptionAttribute));
				// Two members with the same description make Add throw.
				if (attribute != null)
					dict.Add(attribute.Description, val);
			}
			return dict;
		}
	}
}
