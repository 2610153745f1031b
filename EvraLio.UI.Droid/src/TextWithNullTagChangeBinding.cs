/*
 * Binds a command to an EditText's text changes. SetValueImpl attaches a TextWithNullTagWatcher
 * that runs the command with the new text, skipping writes made through SetTextWithNullTag.
 * Binding null or a value that is not a command removes the watcher and attaches none.
 */
using System;

using Android.Widget;

using MvvmCross.Binding.Droid.Target;
using MvvmCross.Core.ViewModels;

namespace EvraLio.UI.Droid
{
    public class TextWithNullTagChangeBinding : MvxAndroidTargetBinding
    {
        private TextWithNullTagWatcher _watcher;

        public TextWithNullTagChangeBinding(EditText view) : base(view) { }

        public override Type TargetType => typeof(IMvxCommand);

        protected override void SetValueImpl(object target, object value)
        {
            var textView = target as EditText;
            if (textView != null)
            {
                // Only the watcher of the command set last stays attached.
                if (_watcher != null)
                {
                    textView.RemoveTextChangedListener(_watcher);
                    _watcher = null;
                }
                var command = value as IMvxCommand;
                if (command != null)
                {
                    // command.Execute serves as the Action<string>, so the new text arrives as the
                    // command parameter.
                    _watcher = new TextWithNullTagWatcher(textView, command.Execute);
                    textView.AddTextChangedListener(_watcher);
                }
            }
        }
    }
}
