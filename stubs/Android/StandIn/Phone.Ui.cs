// Part of the Android stand-in: the phone's display, resources, keyboard and audio.
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.StandIn
{
    public partial class Phone
    {
        // The phone's display has 3 pixels a dp.
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { Density = 3f, ScaledDensity = 3f };

        public Resources Resources { get; private set; }

        public AssetManager Assets { get; } = new AssetManager();

        public Media.AudioManager Audio { get; } = new Media.AudioManager();

        // The asset a media player plays now; null while none plays.
        public string AudioPlaying { get; set; }

        partial void OnCreatedUi()
        {
            Resources = new Resources(DisplayMetrics);
            AddSystemService(Content.Context.LayoutInflaterService, () => new LayoutInflater(null));
            AddSystemService(Content.Context.InputMethodService, () => new InputMethodManager());
            AddSystemService(Content.Context.AudioService, () => Audio);
        }

        public void RegisterResources(System.Reflection.Assembly assembly) => ResourceRegistry.Register(assembly);
    }
}
