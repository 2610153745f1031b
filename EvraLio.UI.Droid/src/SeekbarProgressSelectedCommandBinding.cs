/*
 * MvvmCross target binding that runs a view model command with a SeekBar's progress once, when the
 * user releases the thumb, rather than on every change. SetValueImpl stores the command, the
 * StopTrackingTouch handler from the constructor executes it, and Dispose detaches that handler.
 */
using System;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using MvvmCross.Binding.Droid.Target;
using MvvmCross.Platform;
using MvvmCross.Binding;

namespace EvraLio.UI.Droid
{
    public class SeekbarProgressSelectedCommandBinding : MvxAndroidTargetBinding
    {
        private readonly SeekBar _seekbar;
        private IMvxCommand _command;
        private readonly string Tag = typeof(SeekbarProgressSelectedCommandBinding).Name;

        public SeekbarProgressSelectedCommandBinding(SeekBar seekbar)
            : base(seekbar)
        {
            _seekbar = seekbar;
            _seekbar.StopTrackingTouch += ViewOnStopTrackingTouch;
        }

        private void ViewOnStopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            if (_command != null)
            {
                // Progress is read at release time, so the command sees only the final value.
                _command.Execute(e.SeekBar.Progress);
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
                // is logged, then rethrown.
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
            {
                // Removing the handler stops the SeekBar from calling this binding after disposal.
                _seekbar.StopTrackingTouch -= ViewOnStopTrackingTouch;
            }

            base.Dispose(isDisposing);
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }
    }
}
