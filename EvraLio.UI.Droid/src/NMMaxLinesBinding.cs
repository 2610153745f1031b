/*
 * MvvmCross target binding that sets a TextView's maximum line count from a bound int.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using System;

namespace EvraLio.UI.Droid
{
    public class NMMaxLinesBinding : MvxAndroidTargetBinding
    {
        #region CONSTRUCTOR

        public NMMaxLinesBinding(object target)
          : base(target)
        {
        }

        #endregion

        #region PROPERTIES

        public override Type TargetType => typeof(int);

        #endregion

        #region MvxAndroidTargetBinding

        protected override void SetValueImpl(object target, object value)
        {
            // The value must be a boxed int, so null or any other type throws here. A null target
            // is skipped by the ?. call.
            var val = (int)value;
            var textView = (TextView)target;

            textView?.SetMaxLines(val);
        }

        #endregion
    }
}
