// Part of the Android stand-in: the recycler view.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            protected Adapter() { }

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnViewRecycled(Java.Lang.Object holder) { }

            public void NotifyDataSetChanged()
            {
                foreach (var view in Views.ToArray())
                    view.LayOut();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            internal int ItemViewType { get; set; }
            internal Rect Offsets { get; } = new Rect();
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        public class State : Java.Lang.Object { }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }

            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }

        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        List<ViewHolder> _holders = new List<ViewHolder>();
        Adapter _adapter;
        bool _layoutRequested;

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

        public Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            _adapter?.Views.Remove(this);
            _adapter = adapter;
            adapter?.Views.Add(this);
            LayOut();
        }

        /// <summary>
        /// The layout manager is dropped here. Android lays out no rows without one, while this
        /// stub lays out every row either way.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) { }

        public void AddItemDecoration(ItemDecoration decor)
        {
            _decorations.Add(decor);
            LayOut();
        }

        public int GetChildAdapterPosition(View child) => _holders.Find(h => h.ItemView == child)?.AdapterPosition ?? -1;

        // Every item is on the text screen, so there is nowhere to scroll.
        public void ScrollToPosition(int position) { }

        public override void AddView(View child, int index, ViewGroup.LayoutParams layoutParams) =>
            base.AddView(child, index, layoutParams as LayoutParams ?? new LayoutParams(layoutParams ?? new ViewGroup.LayoutParams(-1, -2)));

        // As Android, lays out the rows when the phone next gets to it (a data change or an adapter
        // set in between is taken along), every row each time.
        void LayOut()
        {
            if (_layoutRequested)
                return;
            _layoutRequested = true;
            Phone.Current.Post(() =>
            {
                _layoutRequested = false;
                LayOutOnce();
            });
        }

        void LayOutOnce()
        {
            var old = _holders;
            _holders = new List<ViewHolder>();
            RemoveAllViews();
            for (var position = 0; position < (_adapter?.ItemCount ?? 0); position++)
            {
                var viewType = _adapter.GetItemViewType(position);
                var holder = position < old.Count && old[position]?.ItemViewType == viewType ? old[position] : null;
                if (holder == null)
                    holder = _adapter.OnCreateViewHolder(this, viewType);
                else
                    old[position] = null;
                holder.ItemViewType = viewType;
                holder.AdapterPosition = position;
                _adapter.OnBindViewHolder(holder, position);
                (holder.ItemView.Parent as ViewGroup)?.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
                _holders.Add(holder);
            }
            foreach (var holder in old)
                if (holder != null)
                {
                    holder.AdapterPosition = -1;
                    _adapter?.OnViewRecycled(holder);
                }
            var state = new State();
            // Decorations draw on a new canvas that nothing shows; Android hands them the view's
            // canvas on each draw.
            var canvas = new Canvas();
            foreach (var decoration in _decorations)
            {
                foreach (var holder in _holders)
                    decoration.GetItemOffsets(holder.Offsets, holder.ItemView, this, state);
                decoration.OnDraw(canvas, this, state);
                decoration.OnDrawOver(canvas, this, state);
            }
        }
    }

    public class GridLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) { }
    }
}
