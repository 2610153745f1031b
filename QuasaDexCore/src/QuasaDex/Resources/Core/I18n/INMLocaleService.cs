namespace QuasaDex.Resources.Core.I18n
{
	public interface INMLocaleService
	{
		/// <summary>
		/// Two-letter ISO code of the language, e.g. "de".
		/// </summary>
		string LanguageCode { get; }
	}
}
