// Part of the Android stand-in: the activity.
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Activity : ContextWrapper
    {
        internal const int Initial = 0, Created = 1, Started = 2, Resumed = 3, Destroyed = -1;

        FrameLayout _content;
        IMenu _menu;

        public Activity() { }

        internal int LifeState { get; private set; }

        internal ActivityAttribute Attribute => GetType().GetCustomAttribute<ActivityAttribute>(true);

        public virtual Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed => LifeState == Destroyed;

        public ViewGroup ContentView => _content ??= new FrameLayout(this) { Id = Android.Resource.Id.Content };

        #region Life cycle
        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnSaveInstanceState(Bundle outState) { }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }

        // The phone's calls; a fragment activity moves its fragments along (MoveFragments).
        internal void PerformCreate()
        {
            // OnCreate gets null here even after state was saved; Android passes the saved bundle
            // when it makes an activity again.
            OnCreate(null);
            LifeState = Created;
            MoveFragments(Created);
        }

        internal void PerformStart()
        {
            OnStart();
            LifeState = Started;
            MoveFragments(Started);
        }

        internal void PerformResume()
        {
            OnResume();
            LifeState = Resumed;
            MoveFragments(Resumed);
        }

        internal void PerformPause()
        {
            MoveFragments(Started);
            OnPause();
            LifeState = Started;
        }

        internal void PerformStop(bool saveState)
        {
            if (saveState)
            {
                // The bundle filled by OnSaveInstanceState is not kept or handed back; Android
                // keeps it for an activity it makes again and passes it to OnCreate and
                // OnRestoreInstanceState.
                var state = new Bundle();
                OnSaveInstanceState(state);
                SaveFragments();
            }
            MoveFragments(Created);
            OnStop();
            LifeState = Created;
        }

        internal void PerformDestroy()
        {
            MoveFragments(Initial);
            OnDestroy();
            LifeState = Destroyed;
            Phone.CloseDialogsOf(this);
        }

        internal virtual void MoveFragments(int state) { }

        internal virtual void SaveFragments() { }
        #endregion

        #region Content
        public virtual void SetContentView(int layoutResID)
        {
            ContentView.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, ContentView, true);
        }

        public virtual void SetContentView(View view)
        {
            ContentView.RemoveAllViews();
            ContentView.AddView(view);
        }

        public View FindViewById(int id) => ContentView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => ContentView.FindViewById<T>(id);

        #endregion

        #region Options menu
        internal MenuInflater MenuInflater => new MenuInflater(this);

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        // The menu is made again, when the screen next shows it.
        public virtual void InvalidateOptionsMenu() => _menu = null;

        // The options menu as the toolbar shows it now; null while the activity shows none.
        internal IMenu OptionsMenu
        {
            get
            {
                if (_menu == null && LifeState == Resumed)
                {
                    var menu = new Menu(this);
                    _menu = CreateOptionsMenu(menu) ? menu : new Menu(this);
                }
                return _menu;
            }
        }

        internal virtual bool CreateOptionsMenu(IMenu menu) => OnCreateOptionsMenu(menu);

        internal virtual bool MenuItemSelected(IMenuItem item) => OnOptionsItemSelected(item);
        #endregion

        public virtual void OnBackPressed() => Finish();

        // Ends the activity; the phone removes it from the back stack when it settles.
        public virtual void Finish()
        {
            if (IsFinishing || IsDestroyed)
                return;
            IsFinishing = true;
            Phone.Post(() => Phone.RemoveActivity(this));
        }
    }
}
