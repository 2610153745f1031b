/*
 * Turns the helper's event-driven fingerprint scan into one awaitable answer: handlers on its
 * succeeded, failed and canceled events complete a shared task, and a cancelled token stops
 * listening and completes it with false.
 */
using System.Threading;
using System.Threading.Tasks;
using AndroidX.Core.Hardware.Fingerprint;

namespace QuasaDex.Security.Droid.Fingerprint
{
    internal static class NMFingerprintUiHelperExtensions
    {
        /// <summary>
        /// Runs one scan and answers true on success; a failure, a cancel, a cancelled token or a
        /// sensor that can't be used answer false.
        /// </summary>
        public static async Task<bool> AuthenticateAsync(this NMFingerprintUiHelper helper,
            FingerprintManagerCompat.CryptoObject cryptoObject, CancellationToken cancellationToken)
        {
            if (!helper.IsFingerprintAuthAvailable || cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            // RunContinuationsAsynchronously keeps the awaiting code from running inside the
            // helper's event callback.
            var result = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Only the first outcome counts; TrySetResult ignores any later event or cancellation.
            helper.AuthenticationSucceeded += (sender, args) => result.TrySetResult(true);
            helper.AuthenticationFailed += (sender, args) => result.TrySetResult(false);
            helper.AuthenticationCanceled += (sender, args) => result.TrySetResult(false);

            using (cancellationToken.Register(() =>
                   {
                       helper.StopListening();
                       result.TrySetResult(false);
                   }))
            {
                // Listening starts only after the handlers and the token registration exist, so an
                // early outcome is not missed.
                helper.StartListening(cryptoObject);
                return await result.Task;
            }
        }
    }
}
