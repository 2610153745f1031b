// Part of the Android stand-in: the keyboard. The phone's keyboard is its typed commands, so there
// is no soft keyboard to show or hide.
using System;

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>False: no soft keyboard was shown.</summary>
        public bool HideSoftInputFromWindow(Java.Lang.Object windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object { }
}
