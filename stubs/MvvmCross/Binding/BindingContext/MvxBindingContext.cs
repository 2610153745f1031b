// Part of the MvvmCross replacement: binding contexts, their owners and the stack of current ones.
using System;
using System.Collections.Generic;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        // Runs the action when the DataContext is next set (at once when it is set already).
        void DelayBind(Action action);

        void RegisterBinding(object target, IMvxUpdateableBinding binding);

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<(object target, IMvxUpdateableBinding binding)> _bindings = new List<(object, IMvxUpdateableBinding)>();
        readonly List<Action> _delayed = new List<Action>();
        object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                if (ReferenceEquals(_dataContext, value))
                    return;
                _dataContext = value;
                foreach (var (_, binding) in _bindings.ToArray())
                    binding.DataContext = value;
                RunDelayed();
            }
        }

        public void DelayBind(Action action)
        {
            _delayed.Add(action);
            if (_dataContext != null)
                RunDelayed();
        }

        void RunDelayed()
        {
            var actions = _delayed.ToArray();
            _delayed.Clear();
            foreach (var action in actions)
                action();
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            _bindings.Add((target, binding));
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (var (_, binding) in _bindings)
                binding.Dispose();
            _bindings.Clear();
        }
    }

    // The current binding contexts of one kind, innermost last.
    public static class MvxBindingContextStack<TBindingContext>
    {
        [ThreadStatic]
        static Stack<TBindingContext> _stack;

        static Stack<TBindingContext> Stack => _stack ?? (_stack = new Stack<TBindingContext>());

        public static TBindingContext Current => Stack.Count > 0 ? Stack.Peek() : default(TBindingContext);

        public static void Push(TBindingContext context) => Stack.Push(context);

        public static void Pop() => Stack.Pop();
    }

    public class MvxBindingContextStackRegistration<TBindingContext> : IDisposable
    {
        public MvxBindingContextStackRegistration(TBindingContext toRegister)
        {
            MvxBindingContextStack<TBindingContext>.Push(toRegister);
        }

        public void Dispose()
        {
            MvxBindingContextStack<TBindingContext>.Pop();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner self) where TOwner : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwner, TSource>(self);
        }

        public static void ClearAllBindings(this IMvxBindingContextOwner owner)
        {
            owner.BindingContext?.ClearAllBindings();
        }
    }
}
