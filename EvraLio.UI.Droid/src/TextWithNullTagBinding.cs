/*
 * MvvmCross target binding that writes a bound string into an EditText through SetTextWithNullTag,
 * so the write does not come back through TextWithNullTagWatcher as an edit.
 */
using System;

using Android.Widget;

using MvvmCross.Binding.Droid.Target;

namespace EvraLio.UI.Droid
{
    public class TextWithNullTagBinding : MvxAndroidTargetBinding
    {
        public TextWithNullTagBinding(EditText view) : base(view) { }

        public override Type TargetType => typeof(string);

        protected override void SetValueImpl(object target, object value)
        {
            var textView = target as EditText;
            if (textView != null)
            {
                var bindingValue = value as string;
                // A null value leaves the current text unchanged rather than clearing it.
                if (bindingValue != null)
                {
                    textView.SetTextWithNullTag(bindingValue);
                }
            }
        }
    }
}
