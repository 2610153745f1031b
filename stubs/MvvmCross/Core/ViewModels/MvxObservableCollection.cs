// Part of the MvvmCross replacement: an observable collection that tells its bound lists on the main thread.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        bool _suppress;

        public MvxObservableCollection() { }

        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }

        /// <summary>Adds all items and tells the lists once.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            _suppress = true;
            try
            {
                foreach (var item in items)
                    Add(item);
            }
            finally
            {
                _suppress = false;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Puts the items in place of the old ones and tells the lists once.</summary>
        public void ReplaceWith(IEnumerable<T> items)
        {
            _suppress = true;
            try
            {
                Clear();
            }
            finally
            {
                _suppress = false;
            }
            AddRange(items);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_suppress)
                MvxMainThread.Run(() => base.OnCollectionChanged(e));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!_suppress)
                MvxMainThread.Run(() => base.OnPropertyChanged(e));
        }
    }
}
