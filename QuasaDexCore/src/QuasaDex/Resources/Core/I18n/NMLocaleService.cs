using System.Globalization;

namespace QuasaDex.Resources.Core.I18n
{
	#region NMLocaleService
	/// <summary>
	/// Reads the language from the current UI culture on each call, so a change of the device
	/// language is seen at once.
	/// </summary>
	public class NMLocaleService : INMLocaleService
	{
		public string LanguageCode => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
	}
	#endregion
}
