using System;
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
        public DateTime Date { get; set; }
        public string Title { get; set; }
    }

    public class TitleTextIconHeaderViewItem : HeaderViewItem
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public ImageResource Icon { get; set; }
    }

    public class OkayButtonViewItem : BaseViewItem
    {
        public string Title { get; set; }
        public IMvxCommand Command { get; set; }
    }

    public class TextViewItem : BaseViewItem
    {
        public string Text { get; set; }
    }
    #endregion

    #region Questions
    /// <summary>
    /// A question with its text; each answer is handed to the action given.
    /// </summary>
    public abstract class QuestionViewItem<TAnswer> : BaseViewItem
    {
        private readonly Action<TAnswer> _answered;

        protected QuestionViewItem(string question, Action<TAnswer> answered)
        {
            Question = question;
            _answered = answered;
        }

        public string Question { get; }

        protected void Answer(TAnswer answer) => _answered?.Invoke(answer);
    }

    public class YesNoQuestionViewItem : QuestionViewItem<YesNoUndefined>
    {
        public YesNoQuestionViewItem(string question, Action<YesNoUndefined> answered) : base(question, answered)
        {
            AnswerCommand = new MvxCommand<YesNoUndefined>(answer =>
            {
                Answer(answer);
                SelectedAnswer = answer;
            });
        }

        private YesNoUndefined _selectedAnswer;
        public YesNoUndefined SelectedAnswer
        {
            get { return _selectedAnswer; }
            private set { SetProperty(ref _selectedAnswer, value); }
        }

        public IMvxCommand AnswerCommand { get; }
    }

    /// <summary>
    /// From and until of a time span; until is never before from.
    /// </summary>
    public class FromToDatePickerViewItem : BaseViewItem
    {
        public string FromLabel => "Beginn";
        public string UntilLabel => "Ende";

        private DateTime _from;
        public DateTime From
        {
            get { return _from; }
            set { SetProperty(ref _from, value); }
        }

        private DateTime _until;
        public DateTime Until
        {
            get { return _until; }
            set { SetProperty(ref _until, value); }
        }
    }

    /// <summary>
    /// A question answered on a scale from 0 to the last of its value texts.
    /// </summary>
    public class RangeQuestionViewItem : QuestionViewItem<int>
    {
        private readonly IList<string> _valueTexts;

        public RangeQuestionViewItem(string question, IList<string> valueTexts, Action<int> answered) : base(question, answered)
        {
            _valueTexts = valueTexts;
            ValueChangedCommand = new MvxCommand<int>(value => Value = value);
            ValueSelectedCommand = new MvxCommand<int>(value =>
            {
                Value = value;
                Answer(value);
            });
        }

        public int Max => _valueTexts.Count - 1;

        private int _value;
        public int Value
        {
            get { return _value; }
            private set
            {
                SetProperty(ref _value, value);
                RaisePropertyChanged(nameof(ValueText));
            }
        }

        public string ValueText => _valueTexts[Value];

        public IMvxCommand ValueChangedCommand { get; }

        public IMvxCommand ValueSelectedCommand { get; }
    }

    /// <summary>
    /// A question answered with one of up to three answers; its answer is the answer's index.
    /// </summary>
    public class SingleChoiceQuestionViewItem : QuestionViewItem<int>
    {
        public SingleChoiceQuestionViewItem(string question, IList<string> answers, Action<int> answered) : base(question, answered)
        {
            Answers = answers;
            SelectedAnswerCommand = new MvxCommand<int>(index =>
            {
                Answer(index);
                SelectedAnswerIndexWithUnselectedDefaultValue = index;
            });
        }

        public IList<string> Answers { get; }

        public IMvxCommand SelectedAnswerCommand { get; }

        private int _selectedAnswerIndex = -1;
        public int SelectedAnswerIndexWithUnselectedDefaultValue
        {
            get { return _selectedAnswerIndex; }
            private set { SetProperty(ref _selectedAnswerIndex, value); }
        }
    }
    #endregion

    #region Diary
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
}
