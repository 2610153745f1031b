// Part of the MvvmCross replacement: view models kept for views made again.
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Platform.Droid.Views
{
    public interface IMvxMultipleViewModelCache
    {
        void Cache(IMvxViewModel toCache, string viewModelTag = "singleInstanceCache");

        IMvxViewModel GetAndClear(Type viewModelType, string viewModelTag = "singleInstanceCache");
    }

    public class MvxMultipleViewModelCache : IMvxMultipleViewModelCache
    {
        readonly Dictionary<(Type, string), IMvxViewModel> _cache = new Dictionary<(Type, string), IMvxViewModel>();

        public void Cache(IMvxViewModel toCache, string viewModelTag = "singleInstanceCache")
        {
            _cache[(toCache.GetType(), viewModelTag)] = toCache;
        }

        public IMvxViewModel GetAndClear(Type viewModelType, string viewModelTag = "singleInstanceCache")
        {
            if (_cache.TryGetValue((viewModelType, viewModelTag), out var viewModel))
                _cache.Remove((viewModelType, viewModelTag));
            return viewModel;
        }
    }
}
