/*
 * Parses the marked-up value into components, joins their texts into one SpannableString, then
 * lays the span that INMAttributedStringConfigurationService picks over the range of each
 * component that has a format.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Text;
using Java.Lang;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using QuasaDex.Resources.Core.Formatter;
using QuasaDex.Resources.Droid;

namespace QuasaDex.Widgets.Droid.BindingConverters
{
	#region FormattedStringConverter
	/// <summary>
	/// Turns a string with markup (see NMStringFormatter) into text with the spans the app's
	/// INMAttributedStringConfigurationService chooses, e.g. for a TextView's TextFormatted.
	/// </summary>
	public class FormattedStringConverter : MvxValueConverter<string, ICharSequence>
	{
		protected override ICharSequence Convert(string value, Type targetType, object parameter, CultureInfo culture)
		{
			var components = NMStringFormatter.Parse(value);
			var text = new SpannableString(string.Concat(components.Select(c => c.Text)));
			var configurationService = Mvx.Resolve<INMAttributedStringConfigurationService>();

			// start is where the current component begins in the joined text; e.g. a plain "Hi "
			// followed by a bold "you" gives the bold span 3 to 6.
			var start = 0;
			foreach (var component in components)
			{
				if (component.Format != null)
					text.SetSpan(configurationService.GetFormattedStringForComponent(component), start, start + component.Text.Length, SpanTypes.ExclusiveExclusive);
				start += component.Text.Length;
			}

			return text;
		}
	}
	#endregion
}
