using System.Collections.Generic;
using MvvmCross.Core.ViewModels;

namespace EvraLio.Core
{
    #region AbstractDetailViewModel
    /// <summary>
    /// Base of the screens that show their pages in a pager with one tab per entry category.
    /// </summary>
    public abstract class AbstractDetailViewModel : BaseViewModel
    {
        protected AbstractDetailViewModel()
        {
            TabSelectedCommand = new MvxCommand<int>(index => SelectedEntryCategoryIndex = index);
        }

        #region Properties
        public IList<EntryCategoryBarViewItem> EntryCategoryBarViewItems { get; protected set; } = new List<EntryCategoryBarViewItem>();

        private int _selectedEntryCategoryIndex;
        public int SelectedEntryCategoryIndex
        {
            get { return _selectedEntryCategoryIndex; }
            set { SetProperty(ref _selectedEntryCategoryIndex, value); }
        }

        public IMvxCommand TabSelectedCommand { get; protected set; }
        #endregion
    }
    #endregion
}
