/*
 * Custom control that shows a single-choice question as up to three radio buttons tied to a
 * SingleChoiceQuestionViewItem data context. Once its content is set, it looks up the radio group
 * and buttons, then creates three bindings. A change to the answer list relabels the buttons and
 * shows or hides them. A button click runs the item's selection command with that button's index.
 * The item's selected index checks the matching button.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using QuasaDex.Misc.Droid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Register gives the control a Java class name so it can be referenced from layout XML.
    /// </summary>
    [Register("ixvadex.ui.droid.SingleChoiceQuestionView")]
    public class SingleChoiceQuestionView : MvxFrameControl
    {
        #region Private vars & properties

        private RadioGroup _radioGroup;
        private IList<RadioButton> _radioButtons;
        /// <summary>
        /// Null when the data context is missing or of another type; binding is then skipped.
        /// </summary>
        private SingleChoiceQuestionViewItem ViewItem => DataContext as SingleChoiceQuestionViewItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Used by the runtime when it wraps an existing Java instance.
        /// </summary>
        public SingleChoiceQuestionView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Inflates singlechoicequestionview as content; OnContentSet runs afterwards.
        /// </summary>
        public SingleChoiceQuestionView(Context context, IAttributeSet attrs)
            : base(Resource.Layout.singlechoicequestionview, context, attrs) { }

        #endregion

        #region Abstract method implementations

        protected override void OnContentSet()
        {
            base.OnContentSet();

            SetupUi();
            // SetupUi must run first because the bindings read _radioButtons.
            BindRadioButtonsToViewItem();
        }

        #endregion

        #region Implementation

        private void SetupUi()
        {
            _radioGroup = FindViewById<RadioGroup>(Resource.Id.RadioGroup);
            // Fixed at three buttons, so any answer beyond the third is never shown.
            _radioButtons = new List<RadioButton>
            {
                FindViewById<RadioButton>(Resource.Id.RadioButton1),
                FindViewById<RadioButton>(Resource.Id.RadioButton2),
                FindViewById<RadioButton>(Resource.Id.RadioButton3)
            };
        }

        private void BindRadioButtonsToViewItem()
        {
            if (ViewItem == null)
            {
                return;
            }

            var bindingSet = this.CreateBindingSet<SingleChoiceQuestionView, SingleChoiceQuestionViewItem>();

            // Bind answers
            bindingSet.Bind<Action<object>>((obj) =>
            {
                if (!(obj is IList<string> answers))
                {
                    return;
                }

                UpdateRadioButtonAppearanceForAnswers(answers);
            }).For(NMBinding.Object).To(vi => vi.Answers);

            for (var i = 0; i < _radioButtons.Count; i++)
            {
                var radioButton = _radioButtons[i];
                // CommandParameter receives the current value of i, so the buttons pass 0, 1 and
                // 2.
                bindingSet.Bind(radioButton).For("Click").To(vm => vm.SelectedAnswerCommand).CommandParameter(i);
            }

            bindingSet.Bind<Action<object>>((obj) =>
            {
                if (!(obj is int index))
                {
                    return;
                }

                SelectRadioButton(index);
            }).For(NMBinding.Object).To(vi => vi.SelectedAnswerIndexWithUnselectedDefaultValue).OneWay();

            bindingSet.Apply();
        }

        private void UpdateRadioButtonAppearanceForAnswers(IList<string> answers)
        {
            for (var i = 0; i < _radioButtons.Count; i++)
            {
                var radioButton = _radioButtons[i];

                // With two answers, buttons 1 and 2 show them and button 3 is set to Gone.
                if (i < answers.Count)
                {
                    radioButton.Visibility = Android.Views.ViewStates.Visible;
                    radioButton.Text = answers[i];
                }
                else
                {
                    radioButton.Visibility = Android.Views.ViewStates.Gone;
                }
            }

            // Clears any check so a selection made for the previous answers does not stay on the
            // new labels.
            _radioGroup.ClearCheck();
        }

        private void SelectRadioButton(int index)
        {
            // Any index outside 0 to 2, such as a negative value, clears the group instead of
            // throwing.
            if (index >= 0 && index < _radioButtons.Count)
            {
                var radioButton = _radioButtons[index];
                _radioGroup.Check(radioButton.Id);
            }
            else
            {
                _radioGroup.ClearCheck();
            }
        }

        #endregion
    }
}
