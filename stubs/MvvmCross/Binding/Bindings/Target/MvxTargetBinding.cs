// Part of the MvvmCross replacement: the target side of a binding.
using System;
using System.Reflection;
using System.Windows.Input;
using MvvmCross.Platform.Core;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }

        MvxBindingMode DefaultMode { get; }

        void SetValue(object value);

        void SubscribeToEvents();

        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    /// <summary>
    /// Holds the target strongly until Dispose, unlike MvvmCross, which keeps it through a weak
    /// reference.
    /// </summary>
    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; private set; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public abstract void SetValue(object value);

        public virtual void SubscribeToEvents()
        {
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        protected virtual void FireValueChanged(object newValue)
        {
            ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));
        }

        public void Dispose()
        {
            Dispose(true);
            Target = null;
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }

    // Converts the value to TargetType first; changes the target reports while being set are not passed back.
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        bool _isUpdatingTarget;

        protected MvxConvertingTargetBinding(object target) : base(target) { }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
                return;
            _isUpdatingTarget = true;
            try
            {
                SetValueImpl(target, MvxConvert.To(value, TargetType));
            }
            finally
            {
                _isUpdatingTarget = false;
            }
        }

        protected abstract void SetValueImpl(object target, object value);

        protected override void FireValueChanged(object newValue)
        {
            if (!_isUpdatingTarget)
                base.FireValueChanged(newValue);
        }
    }

    // A public property of the target; two-way when the target has a `{Name}Changed` or `{Name}Change` event.
    // An equal text or value is not set again; an object (a list, say) always is.
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        readonly PropertyInfo _property;
        readonly EventInfo _changeEvent;
        Delegate _handler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo property) : base(target)
        {
            _property = property;
            var type = target.GetType();
            _changeEvent = type.GetEvent(property.Name + "Changed") ?? type.GetEvent(property.Name + "Change");
        }

        public override Type TargetType => _property.PropertyType;

        public override MvxBindingMode DefaultMode => _changeEvent != null && _property.CanRead ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if ((value is string || value is ValueType) && _property.CanRead && Equals(_property.GetValue(target), value))
                return;
            _property.SetValue(target, value);
        }

        public override void SubscribeToEvents()
        {
            if (_changeEvent == null || _handler != null)
                return;
            _handler = MvxEvents.Handler(_changeEvent, () => FireValueChanged(_property.GetValue(Target)));
            _changeEvent.AddEventHandler(Target, _handler);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _handler != null)
                _changeEvent.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }

    // An event of the target (Click, LongClick...) that executes the bound command when it may.
    public class MvxEventCommandTargetBinding : MvxConvertingTargetBinding
    {
        readonly EventInfo _event;
        readonly Delegate _handler;
        ICommand _command;

        public MvxEventCommandTargetBinding(object target, EventInfo targetEvent) : base(target)
        {
            _event = targetEvent;
            _handler = MvxEvents.Handler(targetEvent, () =>
            {
                if (_command != null && _command.CanExecute(null))
                    _command.Execute(null);
            });
            _event.AddEventHandler(target, _handler);
        }

        public override Type TargetType => typeof(ICommand);

        protected override void SetValueImpl(object target, object value)
        {
            _command = (ICommand)value;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
                _event.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }

    static class MvxEvents
    {
        sealed class Relay
        {
            public Action Action;

            public void Invoke(object sender, EventArgs e) => Action();
        }

        // A handler of the event's own delegate type (EventHandler or EventHandler&lt;T&gt;) that runs the action.
        public static Delegate Handler(EventInfo eventInfo, Action action)
        {
            var relay = new Relay { Action = action };
            return Delegate.CreateDelegate(eventInfo.EventHandlerType, relay, typeof(Relay).GetMethod(nameof(Relay.Invoke)));
        }
    }
}
