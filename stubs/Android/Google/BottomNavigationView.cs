// Part of the Android stand-in: the material bottom navigation.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Navigation;

namespace Google.Android.Material.Navigation
{
    public class NavigationBarView : FrameLayout
    {
        public const int LabelVisibilityLabeled = 1;

        public interface IOnItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }

        IOnItemSelectedListener _listener;

        public NavigationBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var menu = attrs.GetAttributeResourceValue(null, "menu", 0);
            if (menu != 0)
                new MenuInflater(context).Inflate(menu, Menu);
            if (Menu.Size() > 0)
                Menu.GetItem(0).SetChecked(true);
        }

        public IMenu Menu { get; } = new Menu(null);

        public int LabelVisibilityMode { get; set; }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) { _listener = listener; }

        // Selects an item as a tap does: the listener decides whether it shows as selected.
        internal void Select(IMenuItem item)
        {
            if (_listener != null && !_listener.OnNavigationItemSelected(item))
                return;
            for (var i = 0; i < Menu.Size(); i++)
                Menu.GetItem(i).SetChecked(Menu.GetItem(i) == item);
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : NavigationBarView
    {
        public interface IOnNavigationItemSelectedListener : IOnItemSelectedListener { }

        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetOnNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => SetOnItemSelectedListener(listener);
    }
}
