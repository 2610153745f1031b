namespace QuasaDex.Resources.Core
{
	#region NMFormattedStringComponent
	/// <summary>
	/// One piece of a formatted string: its text and, when marked up, the format name (e.g. "b",
	/// "link") and the format's parameter (e.g. the link's address).
	/// </summary>
	public class NMFormattedStringComponent
	{
		public NMFormattedStringComponent(string text, string format = null, string formatParameter = null)
		{
			Text = text;
			Format = format;
			FormatParameter = formatParameter;
		}

		public string Text { get; }
		public string Format { get; }
		public string FormatParameter { get; }
	}
	#endregion
}
