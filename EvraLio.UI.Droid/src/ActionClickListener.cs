/*
 * Wraps a delegate as an Android click listener; each constructor stores one delegate, and OnClick
 * invokes whichever one was set.
 */
using System;

using Android.Views;

namespace EvraLio.UI.Droid
{
    public class ActionClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action<View> _clickAction;
        private readonly Action _action;

        public ActionClickListener(Action<View> clickAction)
        {
            _clickAction = clickAction;
        }

        public ActionClickListener(Action clickAction)
        {
            _action = clickAction;
        }

        public void OnClick(View v)
        {
            // Only one field is ever non-null, so one call runs; a null delegate makes clicks do
            // nothing.
            _clickAction?.Invoke(v);
            _action?.Invoke();
        }
    }
}
