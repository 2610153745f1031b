// Part of the Android stand-in: androidx.core.os.CancellationSignal.
using System;

namespace AndroidX.Core.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        /// <summary>
        /// AndroidX's SetOnCancelListener runs a listener at once when the signal is already
        /// canceled; setting this after Cancel never runs it.
        /// </summary>
        internal Action OnCancel { get; set; }

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            if (IsCanceled)
                return;
            IsCanceled = true;
            OnCancel?.Invoke();
        }
    }
}
