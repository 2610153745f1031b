/*
 * Click listener that captures one item at construction and hands it, with the clicked view, to
 * the delegate on every click; a null delegate makes clicks do nothing.
 */
using System;

using Android.Views;

namespace EvraLio.UI.Droid
{
    public class ActionClickListener<T> : Java.Lang.Object, View.IOnClickListener
    {
        private readonly T _item;
        private readonly Action<T, View> _clickAction;

        public ActionClickListener(T item, Action<T, View> clickAction)
        {
            _item = item;
            _clickAction = clickAction;
        }

        public void OnClick(View v)
        {
            _clickAction?.Invoke(_item, v);
        }
    }
}
