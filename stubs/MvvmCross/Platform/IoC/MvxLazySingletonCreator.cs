// Part of the MvvmCross replacement: a lazily made instance that registrations share.
using System;

namespace MvvmCross.Platform.IoC
{
    public class MvxLazySingletonCreator
    {
        readonly Lazy<object> _instance;

        public MvxLazySingletonCreator(Type type)
        {
            _instance = new Lazy<object>(() => Mvx.IocConstruct(type));
        }

        public object Instance => _instance.Value;
    }
}
