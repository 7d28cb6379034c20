/*
 * Helpers that change the case of only the first character, using the current culture. Null or
 * empty input gives an empty string instead of an exception.
 */
using System;

namespace Kentico.CodeUpgrade.Issues {
	internal static class StringExtensions {
		internal static string UpperCaseFirst(this string str) {
			if (String.IsNullOrEmpty(str)) {
				return String.Empty;
			}

			return char.ToUpper(str[0]) + str.Substring(1);
		}
		internal static string LowerCaseFirst(this string str) {
			if (String.IsNullOrEmpty(str)) {
				return String.Empty;
			}

			return char.ToLower(str[0]) + str.Substring(1);
		}
	}
}
