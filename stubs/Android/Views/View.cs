// Part of the Android stand-in: the view.
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum LayerType { Software = 1, Hardware = 2 }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public View(Context context) { Context = context; }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (!(attrs is LayoutAttributes a))
                return;
            Id = a.Id("id");
            Visibility = a.Get("visibility") == "gone" ? ViewStates.Gone : a.Get("visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            Enabled = a.Get("enabled") != "false";
            Alpha = float.Parse(a.Get("alpha") ?? "1", CultureInfo.InvariantCulture);
            ContentDescription = a.Text("contentDescription");
        }

        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1f;
        public bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public bool ClipToOutline { get; set; }
        public string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }

        // The text screen has no geometry: positions and sizes stay 0.
        public int Left => 0;
        public int Right => 0;
        public int Bottom => 0;
        public int Width => 0;

        // Stands for the window the view is in: the root of its tree.
        public Java.Lang.Object WindowToken => Parent is View parent ? parent.WindowToken : this;

        /// <summary>
        /// The color is ignored in this stub; Android sets it as the view's background.
        /// </summary>
        public void SetBackgroundColor(Color color) { }

        /// <summary>
        /// The layer type and paint are ignored here; Android applies them to how the view is
        /// drawn.
        /// </summary>
        public void SetLayerType(LayerType layerType, Paint paint) { }

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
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

        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
    }
}
