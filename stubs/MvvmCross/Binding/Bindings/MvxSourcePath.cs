// Part of the MvvmCross replacement: the source path of a binding, watched for changes.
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

        // False when an object on the way is null or lacks the step.
        public bool TryGetValue(out object value)
        {
            value = _source;
            foreach (var step in _steps)
                if (value == null || !TryStep(value, step, out value))
                    return false;
            return true;
        }

        // The property the path ends in (null for an index or when it cannot be followed now).
        public PropertyInfo LastProperty
        {
            get
            {
                object owner = _source;
                for (var i = 0; i < _steps.Count - 1; i++)
                    if (owner == null || !TryStep(owner, _steps[i], out owner))
                        return null;
                var last = _steps.Count > 0 ? _steps[_steps.Count - 1].name : null;
                return owner == null || last == null ? null : MvxConvert.Property(owner.GetType(), last);
            }
        }

        public void SetValue(object value)
        {
            object owner = _source;
            for (var i = 0; i < _steps.Count - 1 && owner != null; i++)
                TryStep(owner, _steps[i], out owner);
            var property = LastProperty;
            property?.SetValue(owner, MvxConvert.To(value, property.PropertyType));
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
            var indexer = owner.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1);
            if (indexer == null)
                return false;
            value = indexer.GetValue(owner, new[] { MvxConvert.To(step.index, indexer.GetIndexParameters()[0].ParameterType) });
            return true;
        }

        // Watches every object on the path; any change re-subscribes and reports.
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
