// Part of the MvvmCross replacement: the source side of a binding, a dotted and indexed path ("A.B[2].C", "." for
// the source itself) that is watched through INotifyPropertyChanged and INotifyCollectionChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.Core;

namespace MvvmCross.Binding.Bindings
{
    public class MvxSourcePath : IDisposable
    {
        readonly List<(string name, string index)> _steps = new List<(string, string)>();
        readonly Action _changed;
        readonly List<Action> _unsubscribe = new List<Action>();
        object _source;

        public MvxSourcePath(string path, Action changed)
        {
            _changed = changed;
            foreach (var part in (path ?? "").Trim().Split('.').Where(p => p.Length > 0))
            {
                var bracket = part.IndexOf('[');
                if (bracket != 0)
                    _steps.Add((bracket < 0 ? part.Trim() : part.Substring(0, bracket).Trim(), null));
                for (; bracket >= 0; bracket = part.IndexOf('[', bracket + 1))
                    _steps.Add((null, part.Substring(bracket + 1, part.IndexOf(']', bracket) - bracket - 1).Trim().Trim('\'', '"')));
            }
        }

        public object Source
        {
            get => _source;
            set
            {
                _source = value;
                Subscribe();
            }
        }

        /// <summary>False when an object on the way is null or lacks the step.</summary>
        public bool TryGetValue(out object value)
        {
            value = _source;
            foreach (var step in _steps)
                if (value == null || !TryStep(value, step, out value))
                    return false;
            return true;
        }

        /// <summary>The declared type of the last step, or null when it cannot be found now.</summary>
        public Type ValueType
        {
            get
            {
                var owner = Owner();
                if (owner == null)
                    return null;
                if (_steps.Count == 0)
                    return owner.GetType();
                var last = _steps[_steps.Count - 1];
                return last.name != null ? MvxConvert.Property(owner.GetType(), last.name)?.PropertyType : Indexer(owner)?.PropertyType;
            }
        }

        public void SetValue(object value)
        {
            var owner = Owner();
            if (owner == null || _steps.Count == 0)
                return;
            var last = _steps[_steps.Count - 1];
            if (last.name != null)
            {
                var property = MvxConvert.Property(owner.GetType(), last.name);
                property?.SetValue(owner, MvxConvert.To(value, property.PropertyType));
            }
            else if (owner is IList list && int.TryParse(last.index, out var position))
                list[position] = value;
            else
            {
                var indexer = Indexer(owner);
                indexer?.SetValue(owner, MvxConvert.To(value, indexer.PropertyType), new[] { MvxConvert.To(last.index, indexer.GetIndexParameters()[0].ParameterType) });
            }
        }

        object Owner()
        {
            object owner = _source;
            for (var i = 0; i < _steps.Count - 1; i++)
                if (owner == null || !TryStep(owner, _steps[i], out owner))
                    return null;
            return owner;
        }

        static PropertyInfo Indexer(object owner)
        {
            return owner.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
        }

        static bool TryStep(object owner, (string name, string index) step, out object value)
        {
            value = null;
            if (step.name != null)
            {
                var property = MvxConvert.Property(owner.GetType(), step.name);
                if (property == null)
                    return false;
                value = property.GetValue(owner);
                return true;
            }
            if (owner is IList list && int.TryParse(step.index, out var position))
            {
                if (position < 0 || position >= list.Count)
                    return false;
                value = list[position];
                return true;
            }
            if (owner is IDictionary dictionary)
            {
                value = dictionary.Contains(step.index) ? dictionary[step.index] : null;
                return value != null;
            }
            var indexer = Indexer(owner);
            if (indexer == null)
                return false;
            value = indexer.GetValue(owner, new[] { MvxConvert.To(step.index, indexer.GetIndexParameters()[0].ParameterType) });
            return true;
        }

        /// <summary>Watches every object on the path; any change re-subscribes and reports.</summary>
        void Subscribe()
        {
            Unsubscribe();
            var current = _source;
            foreach (var step in _steps)
            {
                if (current == null)
                    break;
                if (current is INotifyPropertyChanged notifying)
                {
                    var name = step.name ?? "Item[]";
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || (step.name == null && e.PropertyName == "Count"))
                            OnChanged();
                    };
                    notifying.PropertyChanged += handler;
                    _unsubscribe.Add(() => notifying.PropertyChanged -= handler);
                }
                if (step.name == null && current is INotifyCollectionChanged collection && !(current is INotifyPropertyChanged))
                {
                    NotifyCollectionChangedEventHandler handler = (s, e) => OnChanged();
                    collection.CollectionChanged += handler;
                    _unsubscribe.Add(() => collection.CollectionChanged -= handler);
                }
                if (!TryStep(current, step, out current))
                    break;
            }
        }

        void OnChanged()
        {
            Subscribe();
            _changed();
        }

        void Unsubscribe()
        {
            foreach (var action in _unsubscribe)
                action();
            _unsubscribe.Clear();
        }

        public void Dispose()
        {
            Unsubscribe();
            _source = null;
        }
    }
}
