using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.UI;

namespace EvraLio.Core
{
    #region Base
    /// <summary>
    /// Base of the rows of the screens' lists; the adapters pick a row's layout by its type.
    /// </summary>
    public abstract class BaseViewItem : MvxNotifyPropertyChanged
    {
    }

    public abstract class HeaderViewItem : BaseViewItem
    {
    }

    public class CategoryDateHeaderViewItem : HeaderViewItem
    {
    }

    public class TitleTextIconHeaderViewItem : HeaderViewItem
    {
    }

    public class OkayButtonViewItem : BaseViewItem
    {
    }

    public class TextViewItem : BaseViewItem
    {
    }

    public class TitleTextIconViewItem : BaseViewItem
    {
    }

    public class EmptyStatusTextViewItem : BaseViewItem
    {
    }
    #endregion

    #region Questions
    public class YesNoQuestionViewItem : BaseViewItem
    {
    }

    public class FromToDatePickerViewItem : BaseViewItem
    {
    }

    public class RangeQuestionViewItem : BaseViewItem
    {
    }

    public class QuestionWithOptionsSliderViewItem : BaseViewItem
    {
    }

    /// <summary>
    /// A question answered with one of up to three answers.
    /// </summary>
    public class SingleChoiceQuestionViewItem : BaseViewItem
    {
        public IList<string> Answers { get; protected set; }

        public IMvxCommand SelectedAnswerCommand { get; protected set; }

        public int SelectedAnswerIndexWithUnselectedDefaultValue { get; protected set; } = -1;
    }
    #endregion

    #region Diary
    public class TextEntryViewItem : BaseViewItem
    {
    }

    public class TextAndDatePickerViewItem : BaseViewItem
    {
    }

    public class MedicationEntryViewItem : BaseViewItem
    {
    }

    public class MedicationNamesViewItem : BaseViewItem
    {
    }

    /// <summary>
    /// An entry category's tab in a pager: its title, icon and colour.
    /// </summary>
    public class EntryCategoryBarViewItem : BaseViewItem
    {
        public string Title { get; set; }
        public ImageResource ImageResource { get; set; }
        public MvxColor ColorResource { get; set; }
    }

    /// <summary>
    /// An image by its drawable's name.
    /// </summary>
    public class ImageResource
    {
        public string ResourceName { get; set; }
    }
    #endregion

    #region Analysis
    public class NoteViewItem : BaseViewItem
    {
    }

    public class HeadacheAnalysisDetailHeaderViewItem : HeaderViewItem
    {
    }

    public class MedicationAnalysisDetailHeaderViewItem : HeaderViewItem
    {
    }

    public class HeadacheAnalysisDetailViewItem : BaseViewItem
    {
        public enum Style
        {
            Green,
            Yellow,
            Red
        }
    }
    #endregion

    #region Reminders
    public abstract class ReminderBaseViewItem : BaseViewItem
    {
    }

    public class ReminderSingleViewItem : ReminderBaseViewItem
    {
    }

    public class ReminderRecurringViewItem : ReminderBaseViewItem
    {
    }
    #endregion

    #region More
    public class MoreTwoOptionsViewItem : BaseViewItem
    {
    }
    #endregion
}
