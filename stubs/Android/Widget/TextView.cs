// Part of the Android stand-in: text views, edit texts and buttons. Text that changes tells the
// text watchers and the TextChanged/AfterTextChanged handlers; `done` on the phone sends the Done
// editor action.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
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
                Handled = handled; ActionId = actionId; Event = e;
            }

            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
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
                MaxLines = a.Int("maxLines", a.Get("singleLine") == "true" ? 1 : MaxLines);
            }
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

        public TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Text
        {
            get => _text.ToString();
            set => TextFormatted = new SpannableStringBuilder(value ?? "");
        }

        /// <summary>The text with its spans; setting it tells the watchers if the text changed.</summary>
        public ICharSequence TextFormatted
        {
            get => _text;
            set
            {
                var old = _text.ToString();
                var text = value?.ToString() ?? "";
                if (old == text)
                {
                    _text = value ?? _text;
                    return;
                }
                foreach (var watcher in _watchers.ToArray())
                    watcher.BeforeTextChanged(_text, 0, old.Length, text.Length);
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, text.Length));
                _text = value ?? new SpannableStringBuilder("");
                foreach (var watcher in _watchers.ToArray())
                    watcher.OnTextChanged(_text, 0, old.Length, text.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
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

        public int CurrentTextColor { get; private set; } = unchecked((int)0xFF000000);

        public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        /// <summary>Sends an editor action (the keyboard's Done key) to the EditorAction handlers; true if one handled it.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            if (EditorAction == null)
                return false;
            var args = new EditorActionEventArgs(false, this, actionCode, null);
            EditorAction(this, args);
            return args.Handled;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
