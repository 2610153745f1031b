// Part of the Android stand-in: the toolbar an activity uses as its action bar; the screen shows its title.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.StandIn;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is LayoutAttributes a)
                Title = a.Text("title");
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }
    }
}
