/*
 * Fetches a resource string by a key built from an ID and a text type, or returns the fallback
 * text, wrapped in asterisks by default, when no non-empty resource exists.
 */
using System;

namespace Garrolor.NotificationCenter.Config.Core.Method
{
	public class StringVerbosityEngine
	{

		public static string GetString(string i_ID, string i_Type, string i_Fallback, bool i_PutAsterisks = true)
		{
			// For ID "a-b" and type "Name" the key is "ID_a_b_Name"; the Guid overload upper-cases
			// the ID first.
			var resourceName = string.Format("ID_{0}_{1}", i_ID.Replace("-", "_"), i_Type);
			var resourceString = Properties.Resources.ResourceManager.GetString(resourceName);
			if (!string.IsNullOrEmpty(resourceString))
			{
				return resourceString;
			}

			return !i_PutAsterisks ? i_Fallback : string.Format("*{0}*", i_Fallback);
		}

		public static string GetString(Guid i_ID, string i_Type, string i_Fallback, bool i_PutAsterisks = true)
		{
			return GetString(i_ID.ToString().ToUpper(), i_Type, i_Fallback, i_PutAsterisks);
		}
	}
}
