// Part of the Android stand-in: android.text - editable text, watchers and spans.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface INoCopySpan { }

    public interface IEditable : ICharSequence { }

    public enum SpanTypes { ExclusiveExclusive = 33 }

    // Text with spans (bold, links) over parts of it; the screen shows its plain text.
    public class SpannableString : Java.Lang.Object, ICharSequence
    {
        readonly string _text;
        readonly List<(Java.Lang.Object span, int start, int end)> _spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string text) { _text = text ?? ""; }

        /// <summary>
        /// The flags are ignored here, unlike Android, which uses them to decide how a span grows
        /// at its ends.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => _spans.Add((what, start, end));

        public override string ToString() => _text;
    }

    public class SpannableStringBuilder : SpannableString, IEditable
    {
        public SpannableStringBuilder(string text) : base(text) { }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text) { Text = text; }

        public IEnumerable<char> Text { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }

        public IEditable Editable { get; }
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object { }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; }
    }

    public class URLSpan : CharacterStyle
    {
        public URLSpan(string url) { URL = url; }

        public string URL { get; }
    }
}
