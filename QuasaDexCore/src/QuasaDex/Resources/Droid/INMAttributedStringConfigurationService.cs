using Android.Text.Style;
using QuasaDex.Resources.Core;

namespace QuasaDex.Resources.Droid
{
	/// <summary>
	/// The app's choice of the span that shows a formatted string component.
	/// </summary>
	public interface INMAttributedStringConfigurationService
	{
		CharacterStyle GetFormattedStringForComponent(NMFormattedStringComponent component);
	}
}
