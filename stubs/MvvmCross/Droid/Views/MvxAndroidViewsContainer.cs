// Part of the MvvmCross replacement: which view serves which view model, and the intents of requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewsContainer : IMvxViewsContainer
    {
        Intent GetIntentFor(MvxViewModelRequest request);

        // The view model for the request in the intent; without one, for the hint type when it can be made.
        IMvxViewModel Load(Intent intent, Type viewModelTypeHint);
    }

    public class MvxAndroidViewsContainer : IMvxAndroidViewsContainer
    {
        const string ExtrasKey = "MvxLaunchData";
        readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();

        public MvxAndroidViewsContainer(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; }

        // The type of the most derived `ViewModel` property of a view type.
        public static Type ServedViewModelType(Type viewType) => MvxConvert.Property(viewType, "ViewModel")?.PropertyType;

        // Adds every concrete activity and fragment of the assemblies that serves a concrete view model type.
        public void AddAll(IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(a => a.CreatableTypes()))
            {
                if (!(typeof(Android.App.Activity).IsAssignableFrom(type) || typeof(AndroidX.Fragment.App.Fragment).IsAssignableFrom(type)))
                    continue;
                var viewModelType = ServedViewModelType(type);
                if (viewModelType != null && typeof(IMvxViewModel).IsAssignableFrom(viewModelType) && !viewModelType.IsInterface)
                    Add(viewModelType, type);
            }
        }

        public void Add(Type viewModelType, Type viewType)
        {
            _views[viewModelType] = viewType;
        }

        // Else the view of the nearest concrete base type.
        public Type GetViewType(Type viewModelType)
        {
            for (var type = viewModelType; type != null && !type.IsAbstract; type = type.BaseType)
                if (_views.TryGetValue(type, out var viewType))
                    return viewType;
            throw new KeyNotFoundException("No view serves " + viewModelType.FullName);
        }

        public Intent GetIntentFor(MvxViewModelRequest request)
        {
            var intent = new Intent(ApplicationContext, GetViewType(request.ViewModelType));
            intent.PutExtra(ExtrasKey, JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["ViewModelType"] = request.ViewModelType.AssemblyQualifiedName,
                ["ParameterValues"] = request.ParameterValues,
                ["PresentationValues"] = request.PresentationValues
            }));
            AdjustIntentForPresentation(intent, request);
            return intent;
        }

        /// <summary>
        /// This is empty in this stub, so no flags are added, while MvvmCross adds
        /// ActivityFlags.NewTask here by default.
        /// </summary>
        protected virtual void AdjustIntentForPresentation(Intent intent, MvxViewModelRequest request)
        {
        }

        public IMvxViewModel Load(Intent intent, Type viewModelTypeHint)
        {
            MvxViewModelRequest request = null;
            var text = intent?.GetStringExtra(ExtrasKey);
            if (text != null)
            {
                var data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text);
                request = new MvxViewModelRequest(Type.GetType(data["ViewModelType"].GetString(), true))
                {
                    ParameterValues = data["ParameterValues"].Deserialize<Dictionary<string, string>>(),
                    PresentationValues = data["PresentationValues"].Deserialize<Dictionary<string, string>>()
                };
            }
            else if (viewModelTypeHint != null && !viewModelTypeHint.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(viewModelTypeHint))
                request = new MvxViewModelRequest(viewModelTypeHint);
            return request == null ? null : Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
        }
    }
}
