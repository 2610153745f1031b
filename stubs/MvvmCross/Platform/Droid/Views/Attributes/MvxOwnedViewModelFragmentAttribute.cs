// Part of the MvvmCross replacement: marks a fragment whose view model belongs to it alone.
using System;

namespace MvvmCross.Platform.Droid.Views.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class MvxOwnedViewModelFragmentAttribute : Attribute
    {
    }
}
