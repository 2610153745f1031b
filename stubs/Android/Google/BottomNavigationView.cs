// Part of the Android stand-in: the material bottom navigation. Its items come from the menu named
// by app:menu; `nav <item>` on the phone selects one as a tap does.
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Navigation;

namespace Google.Android.Material.Navigation
{
    public class NavigationBarView : FrameLayout
    {
        public const int LabelVisibilityAuto = -1, LabelVisibilitySelected = 0, LabelVisibilityLabeled = 1, LabelVisibilityUnlabeled = 2;

        public interface IOnItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }

        IOnItemSelectedListener _listener;

        public NavigationBarView(Context context) : base(context)
        {
            Menu = new Menu(context);
        }

        public NavigationBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Menu = new Menu(context);
            var menu = attrs.GetAttributeResourceValue(null, "menu", 0);
            if (menu != 0)
                new MenuInflater(context).Inflate(menu, Menu);
            if (Menu.Size() > 0)
                Menu.GetItem(0).SetChecked(true);
        }

        public IMenu Menu { get; }

        public int LabelVisibilityMode { get; set; } = LabelVisibilityAuto;

        public int SelectedItemId
        {
            get
            {
                for (var i = 0; i < Menu.Size(); i++)
                    if (Menu.GetItem(i).IsChecked)
                        return Menu.GetItem(i).ItemId;
                return NoId;
            }
            set
            {
                if (Menu.FindItem(value) is IMenuItem item)
                    Select(item);
            }
        }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) { _listener = listener; }

        /// <summary>Selects an item as a tap does: the listener decides whether it shows as selected.</summary>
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

        public BottomNavigationView(Context context) : base(context) { }

        public BottomNavigationView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetOnNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => SetOnItemSelectedListener(listener);
    }
}
