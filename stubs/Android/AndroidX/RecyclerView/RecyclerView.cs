// Part of the Android stand-in: the recycler view. The stand-in lays out every item each time the
// adapter's data change (no scrolling, no recycling across positions), so every row is in the view
// tree; a holder is bound again when its position keeps its view type.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            protected Adapter() { }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoPosition;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }

            public virtual void OnViewRecycled(Java.Lang.Object holder) { }

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }

            public void NotifyDataSetChanged() => Changed();
            public void NotifyItemChanged(int position) => Changed();
            public void NotifyItemInserted(int position) => Changed();
            public void NotifyItemRemoved(int position) => Changed();
            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed();
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed();
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed();

            void Changed()
            {
                foreach (var view in Views.ToArray())
                    view.LayOut();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = NoPosition;
            public int LayoutPosition => AdapterPosition;
            public int ItemViewType { get; internal set; }

            /// <summary>The offsets the item decorations gave the item in the last layout.</summary>
            internal Rect Offsets { get; } = new Rect();
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        public class State : Java.Lang.Object
        {
            public int ItemCount { get; internal set; }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }

            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }

        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        List<ViewHolder> _holders = new List<ViewHolder>();
        Adapter _adapter;
        LayoutManager _layoutManager;
        bool _layingOut, _again;

        public RecyclerView(Context context) : base(context) { }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

        public RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                _adapter.Views.Remove(this);
                _adapter.OnDetachedFromRecyclerView(this);
            }
            _adapter = adapter;
            if (adapter != null)
            {
                adapter.Views.Add(this);
                adapter.OnAttachedToRecyclerView(this);
            }
            LayOut();
        }

        public LayoutManager GetLayoutManager() => _layoutManager;

        public void SetLayoutManager(LayoutManager layout) => _layoutManager = layout;

        public void AddItemDecoration(ItemDecoration decor)
        {
            _decorations.Add(decor);
            LayOut();
        }

        public void RemoveItemDecoration(ItemDecoration decor)
        {
            _decorations.Remove(decor);
            LayOut();
        }

        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

        public ViewHolder GetChildViewHolder(View child) => _holders.Find(h => h.ItemView == child);

        public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < _holders.Count ? _holders[position] : null;

        /// <summary>Every item is on the text screen, so there is nowhere to scroll.</summary>
        public void ScrollToPosition(int position) { }

        public void SmoothScrollToPosition(int position) { }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(base.GenerateLayoutParams(attrs));

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public override void AddView(View child, int index, ViewGroup.LayoutParams layoutParams) =>
            base.AddView(child, index, layoutParams == null || layoutParams is LayoutParams ? layoutParams : new LayoutParams(layoutParams));

        /// <summary>Makes a row for every item of the adapter, binding each, then asks the decorations.</summary>
        void LayOut()
        {
            if (_layingOut)
            {
                _again = true;
                return;
            }
            _layingOut = true;
            try
            {
                do
                {
                    _again = false;
                    LayOutOnce();
                }
                while (_again);
            }
            finally
            {
                _layingOut = false;
            }
        }

        void LayOutOnce()
        {
            var old = _holders;
            _holders = new List<ViewHolder>();
            RemoveAllViews();
            var count = _adapter?.ItemCount ?? 0;
            for (var position = 0; position < count; position++)
            {
                var viewType = _adapter.GetItemViewType(position);
                var holder = position < old.Count && old[position].ItemViewType == viewType ? old[position] : null;
                if (holder == null)
                {
                    holder = _adapter.OnCreateViewHolder(this, viewType);
                    holder.ItemViewType = viewType;
                }
                else
                    old[position] = null;
                holder.AdapterPosition = position;
                _adapter.OnBindViewHolder(holder, position);
                if (holder.ItemView.Parent is ViewGroup parent)
                    parent.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
                _holders.Add(holder);
                if (!old.Contains(holder))
                    _adapter.OnViewAttachedToWindow(holder);
            }
            foreach (var holder in old)
                if (holder != null)
                {
                    holder.AdapterPosition = NoPosition;
                    _adapter?.OnViewDetachedFromWindow(holder);
                    _adapter?.OnViewRecycled(holder);
                }
            var state = new State { ItemCount = count };
            foreach (var decoration in _decorations)
                foreach (var holder in _holders)
                    decoration.GetItemOffsets(holder.Offsets, holder.ItemView, this, state);
            var canvas = new Canvas();
            foreach (var decoration in _decorations)
                decoration.OnDraw(canvas, this, state);
            foreach (var decoration in _decorations)
                decoration.OnDrawOver(canvas, this, state);
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }

        public GridLayoutManager(Context context, int spanCount) : this(context, spanCount, Vertical, false) { }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }

        public SpanSizeLookup GetSpanSizeLookup() => _lookup;

        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => _lookup = spanSizeLookup;

        SpanSizeLookup _lookup;
    }
}
