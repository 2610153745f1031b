// Part of the MvvmCross replacement: the view presenter and the views container.
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Core.Views
{
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);

        void ChangePresentation(MvxPresentationHint hint);

        void Close(IMvxViewModel viewModel);
    }

    public interface IMvxViewsContainer
    {
        void Add(System.Type viewModelType, System.Type viewType);

        System.Type GetViewType(System.Type viewModelType);
    }

    // Hands requests and hints to the presenter on the main thread.
    public interface IMvxViewDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);

        bool ChangePresentation(MvxPresentationHint hint);
    }
}
