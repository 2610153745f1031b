// Part of the MvvmCross replacement: the static IoC container and the trace.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        static readonly object Lock = new object();
        static readonly Dictionary<Type, Func<object>> Resolvers = new Dictionary<Type, Func<object>>();
        static readonly Dictionary<Type, List<Action<object>>> Callbacks = new Dictionary<Type, List<Action<object>>>();

        public static void Reset()
        {
            lock (Lock)
            {
                Resolvers.Clear();
                Callbacks.Clear();
            }
        }

        #region Registration
        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            Register(typeof(TInterface), () => IocConstruct(typeof(TType)));
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Register(typeof(TInterface), () => instance);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            var lazy = new Lazy<TInterface>(constructor);
            Register(typeof(TInterface), () => lazy.Value);
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterSingleton<TInterface>(() => (TInterface)IocConstruct(typeof(TType)));
        }

        public static void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            RegisterSingleton(constructor);
        }

        // Runs the action now when T can be resolved, else as soon as T gets registered.
        public static void CallbackWhenRegistered<T>(Action<T> action) where T : class
        {
            lock (Lock)
            {
                if (!Resolvers.ContainsKey(typeof(T)))
                {
                    if (!Callbacks.TryGetValue(typeof(T), out var list))
                        Callbacks[typeof(T)] = list = new List<Action<object>>();
                    list.Add(o => action((T)o));
                    return;
                }
            }
            action(Resolve<T>());
        }

        static void Register(Type type, Func<object> resolver)
        {
            List<Action<object>> callbacks;
            lock (Lock)
            {
                Resolvers[type] = resolver;
                if (Callbacks.TryGetValue(type, out callbacks))
                    Callbacks.Remove(type);
            }
            if (callbacks != null)
                foreach (var callback in callbacks)
                    callback(Resolve(type));
        }
        #endregion

        #region Resolving
        public static T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public static object Resolve(Type type)
        {
            Func<object> resolver;
            // A type with no registration throws InvalidOperationException in this stub, where
            // MvvmCross throws its MvxIoCResolveException.
            lock (Lock)
                if (!Resolvers.TryGetValue(type, out resolver))
                    throw new InvalidOperationException("Nothing is registered for " + type.FullName);
            return resolver();
        }

        public static bool CanResolve<T>() where T : class
        {
            return CanResolve(typeof(T));
        }

        public static bool CanResolve(Type type)
        {
            lock (Lock)
                return Resolvers.ContainsKey(type);
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve<T>() ? Resolve<T>() : null;
            return resolved != null;
        }

        public static T IocConstruct<T>() where T : class
        {
            return (T)IocConstruct(typeof(T));
        }

        // Calls the public constructor with the most parameters that can all be resolved.
        public static object IocConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (constructor == null)
                throw new InvalidOperationException("No constructor of " + type.FullName + " can be called with the registered types");
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
        #endregion

        #region Trace
        public static void Trace(string message, params object[] args)
        {
            Write(MvxTraceLevel.Diagnostic, null, message, args);
        }

        public static void TaggedTrace(string tag, string message, params object[] args)
        {
            Write(MvxTraceLevel.Diagnostic, tag, message, args);
        }

        public static void Warning(string message, params object[] args)
        {
            Write(MvxTraceLevel.Warning, null, message, args);
        }

        public static void Error(string message, params object[] args)
        {
            Write(MvxTraceLevel.Error, null, message, args);
        }

        public static void TaggedError(string tag, string message, params object[] args)
        {
            Write(MvxTraceLevel.Error, tag, message, args);
        }

        // Hands the line to the registered IMvxTrace; without one it goes to the debug output.
        static void Write(MvxTraceLevel level, string tag, string message, object[] args)
        {
            var text = args == null || args.Length == 0 ? message : string.Format(message, args);
            if (TryResolve<IMvxTrace>(out var trace))
                trace.Trace(level, tag, text);
            else
                System.Diagnostics.Debug.WriteLine((tag == null ? "" : tag + ": ") + text);
        }
        #endregion
    }
}
