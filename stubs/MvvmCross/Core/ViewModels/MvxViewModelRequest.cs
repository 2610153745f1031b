// Part of the MvvmCross replacement: a request to show a view model, its parameter bundles and the presentation hints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }

        /// <summary>A dictionary's entries, or the public readable properties of an object, as strings.</summary>
        public static MvxBundle From(object values)
        {
            var data = new Dictionary<string, string>();
            if (values is IMvxBundle bundle)
                return new MvxBundle(new Dictionary<string, string>(bundle.Data));
            if (values is IDictionary dictionary)
            {
                foreach (DictionaryEntry entry in dictionary)
                    data[entry.Key.ToString()] = ToText(entry.Value);
            }
            else if (values != null)
            {
                foreach (var property in values.GetType().GetProperties())
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                        data[property.Name] = ToText(property.GetValue(values));
            }
            return new MvxBundle(data);
        }

        static string ToText(object value)
        {
            return value is DateTime date ? date.ToString("o") : value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString();
        }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest() { }

        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle?.Data ?? new Dictionary<string, string>();
            PresentationValues = presentationBundle?.Data ?? new Dictionary<string, string>();
        }

        public Type ViewModelType { get; set; }

        public IDictionary<string, string> ParameterValues { get; set; } = new Dictionary<string, string>();

        public IDictionary<string, string> PresentationValues { get; set; } = new Dictionary<string, string>();
    }

    public class MvxViewModelRequest<TViewModel> : MvxViewModelRequest where TViewModel : IMvxViewModel
    {
        public MvxViewModelRequest(IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null)
            : base(typeof(TViewModel), parameterBundle, presentationBundle) { }
    }

    /// <summary>A request for a view model that already exists.</summary>
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance) : base(viewModelInstance.GetType())
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; }
    }

    public abstract class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; }
    }
}
