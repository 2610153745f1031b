// Part of the Android stand-in: resources, assets, strings and the layout inflater of a context.
using Android.Content.Res;
using Android.Views;

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string AudioService = "audio";

        public virtual Resources Resources => Phone.Resources;

        public virtual AssetManager Assets => Phone.Assets;

        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public string GetString(int resId) => Resources.GetString(resId);
    }
}
