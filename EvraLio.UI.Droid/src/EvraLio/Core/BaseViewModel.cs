using MvvmCross.Core.ViewModels;
using QuasaDex.Core.Core;

namespace EvraLio.Core
{
    #region BaseViewModel
    /// <summary>
    /// Base of the screens' view models: the title the toolbar shows, and the command that opens
    /// the screen's info text (null where the screen has none, so no info button is shown).
    /// </summary>
    public abstract class BaseViewModel : NMViewModel
    {
        #region Properties
        private string _title;
        public string Title
        {
            get { return _title; }
            protected set { SetProperty(ref _title, value); }
        }

        public virtual IMvxCommand ShowInfoTextCommand => null;
        #endregion
    }
    #endregion
}
