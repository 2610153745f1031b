// Part of the MvvmCross replacement: [MvxOwnedViewModelFragment].
using System;

namespace MvvmCross.Platform.Droid.Views.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class MvxOwnedViewModelFragmentAttribute : Attribute
    {
    }
}
