// Part of the MvvmCross replacement: view models, which show other view models through the view dispatcher.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModel
    {
        void Init(IMvxBundle parameters);

        void ReloadState(IMvxBundle state);

        void Start();
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected IMvxViewDispatcher ViewDispatcher => Mvx.Resolve<IMvxViewDispatcher>();

        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel), parameterValuesObject, presentationBundle);
        }

        protected bool ShowViewModel(Type viewModelType, object parameterValuesObject = null, IMvxBundle presentationBundle = null)
        {
            return ViewDispatcher.ShowViewModel(new MvxViewModelRequest(viewModelType, MvxBundle.From(parameterValuesObject), presentationBundle));
        }

        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            return ViewDispatcher.ChangePresentation(hint);
        }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        /// <summary>Calls the view model's public `Init` methods with the request's parameters.</summary>
        public void Init(IMvxBundle parameters)
        {
            CallBundleMethods("Init", parameters);
        }

        public void ReloadState(IMvxBundle state)
        {
            CallBundleMethods("ReloadState", state);
        }

        public virtual void Start()
        {
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            return ChangePresentation(new MvxClosePresentationHint(viewModel));
        }

        /// <summary>Each public method of that name gets its parameters by name from the bundle; a single
        /// parameter of a class type gets a new object whose properties are filled from the bundle.</summary>
        void CallBundleMethods(string name, IMvxBundle bundle)
        {
            var data = bundle?.Data;
            var methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == name && !(m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(IMvxBundle)));
            foreach (var method in methods)
            {
                var parameters = method.GetParameters();
                if (data == null)
                    continue;
                object[] arguments;
                if (parameters.Length == 1 && parameters[0].ParameterType.IsClass && parameters[0].ParameterType != typeof(string))
                {
                    var argument = Activator.CreateInstance(parameters[0].ParameterType);
                    foreach (var property in argument.GetType().GetProperties().Where(p => p.CanWrite && data.ContainsKey(p.Name)))
                        property.SetValue(argument, FromText(data[property.Name], property.PropertyType));
                    arguments = new[] { argument };
                }
                else
                {
                    arguments = parameters.Select(p => data.TryGetValue(p.Name, out var text) ? FromText(text, p.ParameterType)
                        : p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
                }
                method.Invoke(this, arguments);
            }
        }

        static object FromText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (text == null || type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
