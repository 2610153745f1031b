namespace QuasaDex.Resources.Core.I18n
{
	/// <summary>
	/// The language the user reads the app in.
	/// </summary>
	public interface INMLocaleService
	{
		/// <summary>
		/// Two-letter ISO code of the language, e.g. "de".
		/// </summary>
		string LanguageCode { get; }
	}
}
