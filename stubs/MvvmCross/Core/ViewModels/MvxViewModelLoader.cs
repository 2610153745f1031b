// Part of the MvvmCross replacement: makes the view model for a request.
using System;
using System.Globalization;
using System.Linq;
using MvvmCross.Platform;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        /// <summary>
        /// savedState is ignored in this stub, while MvvmCross reloads the view model's state from
        /// it before Start.
        /// </summary>
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var init = request.ViewModelType.GetMethod("Init");
            init?.Invoke(viewModel, init.GetParameters().Select(p => request.ParameterValues.TryGetValue(p.Name, out var text)
                ? p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, text) : Convert.ChangeType(text, p.ParameterType, CultureInfo.InvariantCulture) : null).ToArray());
            viewModel.Start();
            return viewModel;
        }
    }
}
