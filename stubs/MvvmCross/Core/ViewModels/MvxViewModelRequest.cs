// Part of the MvvmCross replacement: view model requests and presentation hints.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>
    /// IMvxBundle has no members in this stub, while the MvvmCross bundle carries a dictionary of
    /// string data.
    /// </summary>
    public interface IMvxBundle { }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; set; }

        public IDictionary<string, string> ParameterValues { get; set; } = new Dictionary<string, string>();

        public IDictionary<string, string> PresentationValues { get; set; } = new Dictionary<string, string>();

        // The public readable properties of an object (e.g. `new { id = 5 }`) as parameter texts.
        public static MvxViewModelRequest For(Type viewModelType, object parameterValuesObject)
        {
            var request = new MvxViewModelRequest(viewModelType);
            foreach (var property in parameterValuesObject?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
                request.ParameterValues[property.Name] = Convert.ToString(property.GetValue(parameterValuesObject), CultureInfo.InvariantCulture);
            return request;
        }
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
