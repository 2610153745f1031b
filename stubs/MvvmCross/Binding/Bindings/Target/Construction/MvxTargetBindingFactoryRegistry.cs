// Part of the MvvmCross replacement: finds the target binding for a view and a target name.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.Core;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxTypeAndNamePair
    {
        public MvxTypeAndNamePair(Type type, string name)
        {
            Type = type;
            Name = name;
        }

        public Type Type { get; }

        public string Name { get; }
    }

    public interface IMvxTargetBindingFactory
    {
        IEnumerable<MvxTypeAndNamePair> SupportedTypes { get; }

        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    public interface IMvxTargetBindingFactoryRegistry : IMvxTargetBindingFactory
    {
        void RegisterFactory(IMvxTargetBindingFactory factory);
    }

    public class MvxCustomBindingFactory<TTarget> : IMvxTargetBindingFactory where TTarget : class
    {
        readonly string _targetName;
        readonly Func<TTarget, IMvxTargetBinding> _targetBindingCreator;

        public MvxCustomBindingFactory(string targetName, Func<TTarget, IMvxTargetBinding> targetBindingCreator)
        {
            _targetName = targetName;
            _targetBindingCreator = targetBindingCreator;
        }

        public IEnumerable<MvxTypeAndNamePair> SupportedTypes => new[] { new MvxTypeAndNamePair(typeof(TTarget), _targetName) };

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            return target is TTarget typed ? _targetBindingCreator(typed) : null;
        }
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly Dictionary<(Type, string), IMvxTargetBindingFactory> _factories = new Dictionary<(Type, string), IMvxTargetBindingFactory>();

        public IEnumerable<MvxTypeAndNamePair> SupportedTypes => _factories.Keys.Select(k => new MvxTypeAndNamePair(k.Item1, k.Item2));

        public void RegisterFactory(IMvxTargetBindingFactory factory)
        {
            foreach (var pair in factory.SupportedTypes)
                _factories[(pair.Type, pair.Name)] = factory;
        }

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            var types = new List<Type>();
            for (var type = target.GetType(); type != null; type = type.BaseType)
                types.Add(type);
            types.AddRange(target.GetType().GetInterfaces());
            foreach (var type in types)
                if (_factories.TryGetValue((type, targetName), out var factory))
                    return factory.CreateBinding(target, targetName);
            var property = MvxConvert.Property(target.GetType(), targetName);
            if (property != null && property.CanWrite)
                return new MvxPropertyInfoTargetBinding(target, property);
            var targetEvent = target.GetType().GetEvent(targetName);
            if (targetEvent != null)
                return new MvxEventCommandTargetBinding(target, targetEvent);
            return null;
        }
    }
}
