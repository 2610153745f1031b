/*
 * Maps a formatted-string component to an Android text span. Format "b" gives bold, "link" gives a
 * URLSpan on FormatParameter, and any other value, including null or empty, gives a normal-style
 * span.
 */
using System;
using Android.Graphics;
using Android.Text.Style;
using QuasaDex.Resources.Core;
using QuasaDex.Resources.Droid;

namespace QuasaDex.Resources.App.UI.Droid
{
    public class AttributedStringConfigurationService : INMAttributedStringConfigurationService
    {
        public AttributedStringConfigurationService()
        {
        }

        public CharacterStyle GetFormattedStringForComponent(NMFormattedStringComponent component)
        {
            // The null or empty check keeps Equals from being called on a null Format.
            if (!string.IsNullOrEmpty(component.Format) && component.Format.Equals("b"))
            {
                return new StyleSpan(TypefaceStyle.Bold);
            }
            else if (!string.IsNullOrEmpty(component.Format) && component.Format == "link")
            {
                return new URLSpan(component.FormatParameter);
            }
            else
            {
                return new StyleSpan(TypefaceStyle.Normal);
            }
        }
    }
}
