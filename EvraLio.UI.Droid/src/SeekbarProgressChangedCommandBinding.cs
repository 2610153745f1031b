/*
 * MvvmCross target binding that passes a SeekBar's progress to a view model command while the user
 * moves the thumb. SetValueImpl stores the bound command. The ProgressChanged handler attached in
 * the constructor executes it with the new progress, and Dispose detaches that handler.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding.Droid.Target;
using MvvmCross.Platform;
using MvvmCross.Binding;
using Android.Runtime;

namespace EvraLio.UI.Droid
{
    public class SeekbarProgressChangedCommandBinding : MvxAndroidTargetBinding
    {
        readonly SeekBar _seekbar;
        IMvxCommand _command;
        private readonly string Tag = typeof(SeekbarProgressChangedCommandBinding).Name;

        public SeekbarProgressChangedCommandBinding(SeekBar seekbar) : base(seekbar)
        {
            _seekbar = seekbar;
            _seekbar.ProgressChanged += _seekbar_ProgressChanged;
        }

        private void _seekbar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // Progress set in code is ignored, so only user changes run the command, once for each
            // step of a drag.
            if (e.FromUser)
            {
                if (_command != null)
                    _command.Execute(e.Progress);
            }
        }

        public override Type TargetType
        {
            get { return typeof(IMvxCommand); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            try
            {
                // A null value clears the command. Any other non-command value fails the cast and
                // is logged under this class's name, then rethrown.
                _command = (IMvxCommand)value;
            }
            catch (Exception ex)
            {
                Mvx.TaggedError(Tag, ex.Message);
                throw;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
                _seekbar.ProgressChanged -= _seekbar_ProgressChanged;

            base.Dispose(isDisposing);
        }

        public override MvxBindingMode DefaultMode
        {
            // The command only flows from view model to view; nothing is read back.
            get { return MvxBindingMode.OneWay; }
        }
    }
}
