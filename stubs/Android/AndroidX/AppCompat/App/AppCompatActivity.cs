// Part of the Android stand-in: the compat activity and its action bar.
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : FragmentActivity
    {
        ActionBar _supportActionBar;

        public AppCompatActivity() { }

        // The action bar: the toolbar given to SetSupportActionBar, else the window's own bar.
        public ActionBar SupportActionBar => _supportActionBar ??= new ActionBar(this, null);

        internal ActionBar ActionBarIfAny => _supportActionBar;

        public void SetSupportActionBar(Toolbar toolbar)
        {
            _supportActionBar = new ActionBar(this, toolbar);
            InvalidateOptionsMenu();
        }
    }

    public partial class ActionBar : Java.Lang.Object
    {
        readonly AppCompatActivity _activity;
        string _title;

        internal ActionBar(AppCompatActivity activity, Toolbar toolbar)
        {
            _activity = activity;
            Toolbar = toolbar;
            _title = toolbar?.Title ?? activity.Attribute?.Label;
        }

        // The toolbar of the layout that is the action bar; null for the window's own bar.
        internal Toolbar Toolbar { get; }

        public string Title
        {
            get => Toolbar != null ? Toolbar.Title : _title;
            set
            {
                _title = value;
                if (Toolbar != null)
                    Toolbar.Title = value;
            }
        }

        public void SetTitle(int resId) => Title = _activity.Resources.GetString(resId);

        // Whether the bar shows the up arrow, which sends Android.Resource.Id.Home to the menu handlers.
        internal bool HomeAsUp { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }
}
