// Part of the Android stand-in: starting activities from a context.
namespace Android.Content
{
    public abstract partial class Context
    {
        public const string PowerService = "power";

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(this, intent);
    }
}
