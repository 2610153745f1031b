using System;

using Android.Widget;

using MvvmCross.Binding.Droid.Target;
using MvvmCross.Core.ViewModels;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Binding that runs a command with the new text after each change the user makes.
    /// </summary>
    public class TextWithNullTagChangeBinding : MvxAndroidTargetBinding
    {
        public TextWithNullTagChangeBinding(EditText view) : base(view) { }

        public override Type TargetType => typeof(IMvxCommand);

        protected override void SetValueImpl(object target, object value)
        {
            var textView = target as EditText;
            if (textView != null)
            {
                var command = value as IMvxCommand;
                if (command != null)
                {
                    // A new watcher is added on each set without removing the old one, so every
                    // command set here stays attached.
                    textView.AddTextChangedListener(new TextWithNullTagWatcher(textView, command.Execute));
                }
            }
        }
    }
}
