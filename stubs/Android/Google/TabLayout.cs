// Part of the Android stand-in: the material tab layout. Each tab is a small view in the layout (its
// text, or the custom view set on it); set up with a view pager, it has a tab for each page and
// selecting a tab moves the pager, moving the pager selects the tab.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : FrameLayout
    {
        public interface IOnTabSelectedListener
        {
            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);

            void OnTabReselected(Tab tab);
        }

        public class Tab : Java.Lang.Object
        {
            internal Tab(TabLayout parent)
            {
                Parent = parent;
                View = new TabView(parent.Context, this);
            }

            internal TabLayout Parent { get; set; }
            internal TabView View { get; }

            public int Position => Parent?._tabs.IndexOf(this) ?? -1;

            public string Text { get; private set; }

            public View CustomView { get; private set; }

            public bool IsSelected => Parent != null && Parent.SelectedTabPosition == Position;

            public Tab SetText(string text)
            {
                Text = text;
                View.Update();
                return this;
            }

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                View.Update();
                return this;
            }

            public void Select() => Parent?.SelectTab(this);
        }

        /// <summary>A tab as it is on the screen.</summary>
        internal class TabView : LinearLayout
        {
            public TabView(Context context, Tab tab) : base(context)
            {
                Tab = tab;
            }

            public Tab Tab { get; }

            public void Update()
            {
                RemoveAllViews();
                if (Tab.CustomView?.Parent is ViewGroup parent)
                    parent.RemoveView(Tab.CustomView);
                if (Tab.CustomView != null)
                    AddView(Tab.CustomView);
            }

            public override bool PerformClick()
            {
                Tab.Select();
                return true;
            }
        }

        class PagerListener : Java.Lang.Object, IOnTabSelectedListener, ViewPager.IOnPageChangeListener
        {
            readonly TabLayout _tabs;

            public PagerListener(TabLayout tabs) { _tabs = tabs; }

            public void OnTabSelected(Tab tab) => _tabs._viewPager?.SetCurrentItem(tab.Position, true);
            public void OnTabUnselected(Tab tab) { }
            public void OnTabReselected(Tab tab) { }
            public void OnPageScrollStateChanged(int state) { }
            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
            public void OnPageSelected(int position) => _tabs.GetTabAt(position)?.Select();
        }

        readonly List<Tab> _tabs = new List<Tab>();
        readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
        Tab _selected;
        ViewPager _viewPager;
        PagerAdapter _pagerAdapter;
        PagerListener _pagerListener;

        public TabLayout(Context context) : base(context) { }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition => _selected?.Position ?? -1;

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab)
        {
            tab.Parent = this;
            _tabs.Add(tab);
            AddView(tab.View);
            if (_selected == null)
                SelectTab(tab);
        }

        public void RemoveAllTabs()
        {
            foreach (var tab in _tabs)
                tab.Parent = null;
            _tabs.Clear();
            RemoveAllViews();
            _selected = null;
        }

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            if (!_listeners.Contains(listener))
                _listeners.Add(listener);
        }

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Remove(listener);

        internal void SelectTab(Tab tab)
        {
            var old = _selected;
            if (old == tab)
            {
                foreach (var listener in _listeners.ToArray())
                    listener.OnTabReselected(tab);
                return;
            }
            _selected = tab;
            if (old != null && old.Parent == this)
                foreach (var listener in _listeners.ToArray())
                    listener.OnTabUnselected(old);
            foreach (var listener in _listeners.ToArray())
                listener.OnTabSelected(tab);
        }

        /// <summary>Makes a tab for each page of the pager's adapter, titled by the adapter, and keeps tabs and pages in step.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            if (_viewPager != null)
            {
                _viewPager.RemoveOnPageChangeListener(_pagerListener);
                _viewPager.AdapterChanged -= OnPagerAdapterChanged;
                RemoveOnTabSelectedListener(_pagerListener);
            }
            _viewPager = viewPager;
            if (viewPager == null)
                return;
            _pagerListener = new PagerListener(this);
            viewPager.AddOnPageChangeListener(_pagerListener);
            viewPager.AdapterChanged += OnPagerAdapterChanged;
            AddOnTabSelectedListener(_pagerListener);
            OnPagerAdapterChanged();
        }

        void OnPagerAdapterChanged()
        {
            if (_pagerAdapter != null)
                _pagerAdapter.Changed -= PopulateFromPagerAdapter;
            _pagerAdapter = _viewPager.Adapter;
            if (_pagerAdapter != null)
                _pagerAdapter.Changed += PopulateFromPagerAdapter;
            PopulateFromPagerAdapter();
        }

        void PopulateFromPagerAdapter()
        {
            RemoveAllTabs();
            if (_pagerAdapter == null)
                return;
            for (var i = 0; i < _pagerAdapter.Count; i++)
            {
                var tab = NewTab().SetText(_pagerAdapter.GetPageTitleFormatted(i)?.ToString());
                tab.Parent = this;
                _tabs.Add(tab);
                AddView(tab.View);
            }
            if (_tabs.Count > 0)
                SelectTab(GetTabAt(Math.Min(_viewPager.CurrentItem, _tabs.Count - 1)));
        }
    }
}
