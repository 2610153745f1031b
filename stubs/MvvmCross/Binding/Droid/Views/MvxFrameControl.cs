// Part of the MvvmCross replacement: a frame that inflates its template with its own DataContext.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace MvvmCross.Binding.Droid.Views
{
    public class MvxFrameControl : FrameLayout, IMvxBindingContextOwner
    {
        readonly int _templateId;
        View _content;

        public MvxFrameControl(int templateId, Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _templateId = templateId;
            BindingContext = new MvxAndroidBindingContext(context, MvxAndroidBindingContextHelpers.Current());
            BindingContext.DelayBind(() =>
            {
                if (Content == null && _templateId != 0)
                    Content = ((IMvxAndroidBindingContext)BindingContext).BindingInflate(_templateId, this);
            });
        }

        protected MvxFrameControl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        protected View Content
        {
            get => _content;
            set
            {
                _content = value;
                OnContentSet();
            }
        }

        protected virtual void OnContentSet()
        {
        }
    }
}
