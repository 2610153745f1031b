// Part of the Android stand-in: the view pager and its adapter.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionNone = -2;

        // Tells the pager, and a tab layout set up with it, that the pages changed.
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);

        public virtual void StartUpdate(ViewGroup container) { }

        public virtual void FinishUpdate(ViewGroup container) { }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }

        public virtual int GetItemPosition(Java.Lang.Object @object) => -1;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public class ViewPager : ViewGroup
    {
        public const int ScrollStateIdle = 0;

        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float positionOffset) { Position = position; PositionOffset = positionOffset; }

            public int Position { get; }
            public float PositionOffset { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state) { State = state; }

            public int State { get; }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }

        readonly List<Java.Lang.Object> _pages = new List<Java.Lang.Object>();
        PagerAdapter _adapter;
        int _currentItem;
        bool _populatePosted;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageScrolledEventArgs> PageScrolled;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;
        public event EventHandler<PageSelectedEventArgs> PageSelected;

        // Tells a tab layout set up with this pager that the adapter was replaced.
        internal event Action AdapterChanged;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.Changed -= PostPopulate;
                    _adapter.StartUpdate(this);
                    for (var i = 0; i < _pages.Count; i++)
                        _adapter.DestroyItem(this, i, _pages[i]);
                    _adapter.FinishUpdate(this);
                    _pages.Clear();
                }
                _adapter = value;
                _currentItem = 0;
                if (value != null)
                    value.Changed += PostPopulate;
                AdapterChanged?.Invoke();
                PostPopulate();
            }
        }

        public int OffscreenPageLimit { get; set; }

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, true);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
                return;
            item = Math.Clamp(item, 0, _adapter.Count - 1);
            if (item == _currentItem)
                return;
            // One event at offset 0.5 from the lower page stands in for the scroll, whatever
            // smoothScroll says; Android reports the offsets as the pages move.
            PageScrolled?.Invoke(this, new PageScrolledEventArgs(Math.Min(_currentItem, item), 0.5f));
            _currentItem = item;
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            if (item < _pages.Count)
            {
                _adapter.StartUpdate(this);
                _adapter.SetPrimaryItem(this, item, _pages[item]);
                _adapter.FinishUpdate(this);
            }
            PageScrolled?.Invoke(this, new PageScrolledEventArgs(item, 0f));
            PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(ScrollStateIdle));
        }

        // Whether a child is the page shown now; the other pages are made but not shown.
        internal bool IsShownPage(View child) => _currentItem < _pages.Count && _adapter.IsViewFromObject(child, _pages[_currentItem]);

        void PostPopulate()
        {
            if (_populatePosted)
                return;
            _populatePosted = true;
            Phone.Current.Post(Populate);
        }

        void Populate()
        {
            _populatePosted = false;
            if (_adapter == null)
                return;
            _adapter.StartUpdate(this);
            for (var i = _pages.Count - 1; i >= 0; i--)
                if (i >= _adapter.Count || _adapter.GetItemPosition(_pages[i]) == PagerAdapter.PositionNone)
                {
                    _adapter.DestroyItem(this, i, _pages[i]);
                    _pages.RemoveAt(i);
                }
            // Every page is made and kept here. Android makes only the current page and
            // OffscreenPageLimit pages on each side (at least one), and this stub ignores that
            // property.
            while (_pages.Count < _adapter.Count)
                _pages.Add(_adapter.InstantiateItem(this, _pages.Count));
            _currentItem = Math.Clamp(_currentItem, 0, Math.Max(0, _adapter.Count - 1));
            if (_currentItem < _pages.Count)
                _adapter.SetPrimaryItem(this, _currentItem, _pages[_currentItem]);
            _adapter.FinishUpdate(this);
        }
    }
}
