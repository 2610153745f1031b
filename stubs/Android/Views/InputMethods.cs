// Part of the Android stand-in: the keyboard.
namespace Android.Views.InputMethods
{
    public enum ImeAction { Done = 6 }

    public enum HideSoftInputFlags { None = 0 }

    public class InputMethodManager : Java.Lang.Object
    {
        // False: no soft keyboard was shown.
        public bool HideSoftInputFromWindow(Java.Lang.Object windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object { }
}
