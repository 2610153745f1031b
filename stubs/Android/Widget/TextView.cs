// Part of the Android stand-in: text views, edit texts and buttons.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, TextView v, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }
            public bool Handled { get; set; }
        }

        readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        ICharSequence _text = new SpannableStringBuilder("");

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is LayoutAttributes a)
            {
                Text = a.Text("text");
                Hint = a.Text("hint");
            }
        }

        public string Text
        {
            get => _text.ToString();
            set => TextFormatted = new SpannableStringBuilder(value);
        }

        // The text with its spans; setting it tells the watchers and handlers if the text changed.
        public ICharSequence TextFormatted
        {
            get => _text;
            set
            {
                var old = _text;
                var text = value?.ToString() ?? "";
                _text = value ?? new SpannableStringBuilder("");
                // An unchanged string returns here without calling any watcher or raising any
                // event. Android's setText notifies its text watchers even when the new text
                // equals the old.
                if (old.ToString() == text)
                    return;
                foreach (var watcher in _watchers.ToArray())
                    watcher.BeforeTextChanged(old, 0, old.ToString().Length, text.Length);
                foreach (var watcher in _watchers.ToArray())
                    watcher.OnTextChanged(_text, 0, old.ToString().Length, text.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
                var editable = _text as IEditable ?? new SpannableStringBuilder(text);
                foreach (var watcher in _watchers.ToArray())
                    watcher.AfterTextChanged(editable);
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            }
        }

        public string Hint { get; set; }

        public ImeAction ImeOptions { get; set; }

        public int MaxLines { get; private set; } = int.MaxValue;

        public void SetMaxLines(int maxLines) { MaxLines = maxLines; }

        /// <summary>
        /// This stub's body is empty, so nothing changes. On Android, SetTextColor sets the color
        /// the text is drawn in.
        /// </summary>
        public void SetTextColor(Color color) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        // Sends an editor action (the keyboard's Done key) to the EditorAction handlers; true if one handled it.
        public bool OnEditorAction(ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(false, this, actionCode, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
