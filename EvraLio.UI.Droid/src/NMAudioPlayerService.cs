/*
 * Plays audio files from the app's assets through a single MediaPlayer. LoadAudioFile sets the
 * music stream to half volume, releases any previous player and creates a new one on the asset's
 * descriptor. StartPlayback prepares that player on the first start after each load or stop, then
 * starts it. Pause and Stop act on whatever player currently exists.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Media;

using MvvmCross.Platform;
using MvvmCross.Platform.Droid;

using EvraLio.Core;

namespace EvraLio.UI.Droid
{
	public class NMAudioPlayerService: INMAudioPlayerService
	{
		#region Private variables
        private MediaPlayer _mediaPlayer;
		#endregion

        /// <summary>
        /// True after a load or a stop, because a MediaPlayer in those states must be prepared
        /// before Start.
        /// </summary>
        private bool _mustBePreparedBeforeStart = true;

		#region Private properties
		private Context Context
		{
			get
			{
				// Resolved on every use rather than cached.
				return Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext;
			}
		}
		#endregion

		#region Public properties
		public bool IsPlaying 
		{
			get 
			{ 
				// Reports not playing before any load and after a failed one.
				if (_mediaPlayer == null)
				{
					return false;
				}
				return _mediaPlayer.IsPlaying; 
			}
		}
		#endregion

		#region Public methods
		public void LoadAudioFile(string relativeAssetFilePath) 
        {
            AssetFileDescriptor afd = null;
            try
            {
                AudioManager audioManager = Context.GetSystemService (Context.AudioService) as AudioManager;
                var maxVolume = audioManager.GetStreamMaxVolume (Android.Media.Stream.Music);
                // Integer half of the device maximum, e.g. max 15 gives 7. Flags 0 shows no volume
                // UI, and every load resets the volume this way.
                var targetVolume = maxVolume / 2;
                audioManager.SetStreamVolume(Android.Media.Stream.Music, targetVolume, 0); // 50% volume for music

                afd = Context.Assets.OpenFd(relativeAssetFilePath);
                // The old player is released, which also stops it, and the new one must be prepared.
                _mediaPlayer?.Release();
                _mediaPlayer = new MediaPlayer();
                _mustBePreparedBeforeStart = true;
                // The offset and length pick this file out of the packaged assets. The descriptor
                // is closed in finally whether or not loading succeeded.
                _mediaPlayer.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
            }
			catch (Exception ex)
			{
                // A failed load leaves no player, so Start, Pause and Stop do nothing.
                _mediaPlayer?.Release();
                _mediaPlayer = null;
                Mvx.Trace(ex.ToString());
            }
            finally
            {
                if (afd != null)
                {
                    afd.Close();
                }
            }
        }

        public void StartPlayback()
        {
            // Prepare runs synchronously only once after a load or stop; a pause followed by
            // another start skips it.
            if (_mustBePreparedBeforeStart)
            {
                _mustBePreparedBeforeStart = false;
                _mediaPlayer?.Prepare();
            }

            _mediaPlayer?.Start();
        }

        public void PausePlayback()
        {
            _mediaPlayer?.Pause();
        }

        public void StopPlayback()
        {
            // The next start must prepare again, since a stopped MediaPlayer cannot start
            // directly.
            _mustBePreparedBeforeStart = true;

            _mediaPlayer?.Stop();
        }
        #endregion
    }
}
