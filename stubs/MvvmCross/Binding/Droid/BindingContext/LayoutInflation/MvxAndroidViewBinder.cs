// Part of the MvvmCross replacement: the inflater hook that binds `MvxBind` attributes.
using Android.Util;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Parse;

namespace MvvmCross.Binding.Droid.BindingContext.LayoutInflation
{
    public class MvxAndroidViewBinder : LayoutInflater.IViewCreatedListener
    {
        static readonly MvxAndroidViewBinder Instance = new MvxAndroidViewBinder();

        public static void Install()
        {
            LayoutInflater.ViewCreatedListener = Instance;
        }

        public void OnViewCreated(View view, IAttributeSet attrs)
        {
            var text = attrs?.GetAttributeValue(null, "MvxBind");
            var context = MvxBindingContextStack<IMvxAndroidBindingContext>.Current;
            if (string.IsNullOrWhiteSpace(text) || context == null)
                return;
            foreach (var description in MvxBindingDescriptionParser.Parse(text))
                context.RegisterBinding(view, new MvxFullBinding(view, description));
        }
    }
}
