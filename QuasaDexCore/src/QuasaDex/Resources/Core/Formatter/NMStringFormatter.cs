/*
 * Turns a string with tag markup into an ordered list of components. It walks the regex matches
 * left to right, emitting the text between matches as plain components and each match as a
 * formatted one. For example, "a [b]c[/b] d" gives "a ", then "c" with format b, then " d".
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QuasaDex.Resources.Core.Formatter
{
	#region NMStringFormatter
	/// <summary>
	/// Splits a string with markup such as "Ein [b]fetter[/b] Text mit [link=https://x.de]Link[/link]"
	/// into its components; markup does not nest.
	/// </summary>
	public static class NMStringFormatter
	{
		/// <summary>
		/// Group 1 is the tag name, group 2 the optional parameter after '=', and group 3 the text
		/// up to the nearest closing tag of the same name (lazy, with backreference \1); Singleline
		/// lets the text span line breaks.
		/// </summary>
		private static readonly Regex MarkupRegex = new Regex(@"\[(\w+)(?:=([^\]]*))?\](.*?)\[/\1\]", RegexOptions.Singleline);

		public static IList<NMFormattedStringComponent> Parse(string formattedString)
		{
			var components = new List<NMFormattedStringComponent>();
			if (string.IsNullOrEmpty(formattedString))
				return components;

			var position = 0;
			foreach (Match match in MarkupRegex.Matches(formattedString))
			{
				if (match.Index > position)
					components.Add(new NMFormattedStringComponent(formattedString.Substring(position, match.Index - position)));

				// The parameter is null when there is no '=', and empty for [link=].
				var formatParameter = match.Groups[2].Success ? match.Groups[2].Value : null;
				components.Add(new NMFormattedStringComponent(match.Groups[3].Value, match.Groups[1].Value, formatParameter));
				// A tag without its closing tag never matches, so it stays in the plain text.
				position = match.Index + match.Length;
			}

			if (position < formattedString.Length)
				components.Add(new NMFormattedStringComponent(formattedString.Substring(position)));

			return components;
		}
	}
	#endregion
}
