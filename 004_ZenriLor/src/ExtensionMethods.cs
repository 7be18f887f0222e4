/*
 * Adds Clip, which shortens a string to at most maxLength characters and ends a cut string with
 * "...".
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZenriLor
{
	internal static class ExtensionMethods
	{
		internal static string Clip(this string text, int maxLength)
		{
			// Limits below 4 are raised to 4. For example, Clip("abcdefg", 5) keeps "ab" and gives
			// "ab...".
			if (maxLength < 4) maxLength = 4;
			return text.Length <= maxLength ? text : text.Substring(0, maxLength - 3) + "...";
		}
	}
}
