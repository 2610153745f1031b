/*
 * Custom MvvmCross target binding that lets an EditText run a bound ICommand when the keyboard's
 * Done action is pressed. Values flow one way, from the view model to the view. Each time a
 * command arrives, SetValue forces the Done IME action and replaces the EditorAction handler with
 * one that captures the new command. On Done, that handler hides the soft keyboard and then
 * executes the command.
 */
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid;
using QuasaDex.Misc.Core;
using System;
using sw = System.Windows.Input;

namespace EvraLio.UI.Droid.BindingConverters
{
    #region NMEditTextDoneActionCommandBinding
    public class NMEditTextDoneActionCommandBinding
        : MvxTargetBinding
    {
        public const string DoneAction = "DoneAction";

        /// <summary>
        /// Kept so the previous handler can be detached. Without it, each new value would add
        /// another handler, and older commands would fire too.
        /// </summary>
        private EventHandler<TextView.EditorActionEventArgs> _editorActionHandler;

        #region Constructor
        public NMEditTextDoneActionCommandBinding(EditText editText)
            : base(editText)
        {

        }
        #endregion

        public override Type TargetType
        {
            get { return typeof(sw.ICommand); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        /// <summary>
        /// The handler of the value set before is removed, so only the command set last runs.
        /// </summary>
        public override void SetValue(object value)
        {
            EditText editText = (Target as EditText);
            // A null value or a non-command value leaves command null, so Done then only hides the
            // keyboard.
            sw.ICommand command = value as sw.ICommand;

            // Forcing Done makes the keyboard offer the action this handler listens for.
            editText.ImeOptions = ImeAction.Done;
            if (_editorActionHandler != null)
            {
                editText.EditorAction -= _editorActionHandler;
            }
            editText.EditorAction += _editorActionHandler = (object sender, TextView.EditorActionEventArgs e) =>
            {
                if (e.ActionId == ImeAction.Done)
                {
                    DismissKeyboard(editText);
                    command?.Execute(null);
                    
                    // Marking Done as handled stops the default editor action. Other action ids
                    // are left unhandled, so their default behaviour still runs.
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            };
        }

        private void DismissKeyboard(EditText editText)
        {
            // The input method manager comes from the application context held by the MvvmCross
            // globals, not from the EditText's own context.
            var inputMethodManager = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
            inputMethodManager.HideSoftInputFromWindow(editText.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }
    }
    #endregion
}
