// Part of the Android stand-in: the material tab layout.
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
            internal Tab(TabLayout parent, string text)
            {
                Parent = parent;
                Text = text;
                View = new TabView(parent.Context, this);
            }

            internal TabLayout Parent { get; }
            internal TabView View { get; }
            internal string Text { get; }
            internal View CustomView { get; private set; }
            internal int Position => Parent._tabs.IndexOf(this);
            internal bool IsSelected => Parent._selected == this;

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                View.RemoveAllViews();
                if (view != null)
                    View.AddView(view);
                return this;
            }

            public void Select() => Parent.SelectTab(this);
        }

        internal class TabView : LinearLayout
        {
            public TabView(Context context, Tab tab) : base(context) { Tab = tab; }

            public Tab Tab { get; }

            public override bool PerformClick()
            {
                Tab.Select();
                return true;
            }
        }

        readonly List<Tab> _tabs = new List<Tab>();
        readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
        Tab _selected;
        ViewPager _viewPager;
        PagerAdapter _pagerAdapter;

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition => _selected?.Position ?? -1;

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            if (!_listeners.Contains(listener))
                _listeners.Add(listener);
        }

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Remove(listener);

        void SelectTab(Tab tab)
        {
            var old = _selected;
            _selected = tab;
            if (old == tab)
            {
                foreach (var listener in _listeners.ToArray()) listener.OnTabReselected(tab);
                return;
            }
            _viewPager?.SetCurrentItem(tab.Position, true);
            if (old != null && _tabs.Contains(old))
                foreach (var listener in _listeners.ToArray()) listener.OnTabUnselected(old);
            foreach (var listener in _listeners.ToArray()) listener.OnTabSelected(tab);
        }

        public void SetupWithViewPager(ViewPager viewPager)
        {
            _viewPager = viewPager;
            viewPager.PageSelected += (s, e) => GetTabAt(e.Position)?.Select();
            viewPager.AdapterChanged += OnPagerAdapterChanged;
            OnPagerAdapterChanged();
        }

        void OnPagerAdapterChanged()
        {
            if (_pagerAdapter != null)
                _pagerAdapter.Changed -= Populate;
            _pagerAdapter = _viewPager.Adapter;
            if (_pagerAdapter != null)
                _pagerAdapter.Changed += Populate;
            Populate();
        }

        // The tabs are made again for the pager's pages, their custom views gone, as Android does.
        void Populate()
        {
            _tabs.Clear();
            RemoveAllViews();
            _selected = null;
            for (var i = 0; i < (_pagerAdapter?.Count ?? 0); i++)
            {
                var tab = new Tab(this, _pagerAdapter.GetPageTitleFormatted(i)?.ToString());
                _tabs.Add(tab);
                AddView(tab.View);
            }
            if (_tabs.Count > 0)
                SelectTab(_tabs[System.Math.Min(_viewPager.CurrentItem, _tabs.Count - 1)]);
        }
    }
}
