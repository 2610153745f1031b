// Part of the Android stand-in: the view, the base of everything on the screen. Views form a tree;
// the phone shows the visible ones as text lines (see StandIn/Screen.cs).
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum LayerType { None = 0, Software = 1, Hardware = 2 }

    public interface IViewParent { }

    public partial class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        IOnClickListener _clickListener;

        public View(Context context) { Context = context; }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs is LayoutAttributes a)
            {
                Id = a.Id("id");
                Visibility = a.Get("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
                Enabled = a.Get("enabled") != "false";
                Alpha = a.Get("alpha") is string alpha ? float.Parse(alpha, System.Globalization.CultureInfo.InvariantCulture) : 1f;
                ContentDescription = a.Text("contentDescription");
            }
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }

        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public int Id { get; set; } = NoId;

        public const int NoId = -1;
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1f;
        public bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public bool Clickable { get; set; }
        public bool ClipToOutline { get; set; }
        public string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }

        // The text screen has no geometry: positions and sizes stay 0.
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;

        /// <summary>Stands for the window the view is in: the root of its tree.</summary>
        public Java.Lang.Object WindowToken => Parent is View parent ? parent.WindowToken : this;

        public void SetBackgroundColor(Color color) { }

        public void SetLayerType(LayerType layerType, Paint paint) { }

        public event EventHandler Click;

        public void SetOnClickListener(IOnClickListener listener) { _clickListener = listener; }

        /// <summary>Runs the click listener and the Click handlers; false if there are none.</summary>
        public virtual bool PerformClick()
        {
            if (_clickListener == null && Click == null)
                return false;
            _clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool Post(Action action)
        {
            Phone.Current.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Phone.Current.Post(action, delayMillis);
            return true;
        }

        public bool RemoveCallbacks(Action action)
        {
            Phone.Current.RemovePosted(action);
            return true;
        }

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void Invalidate() { }

        public void RequestLayout() { }
    }
}
