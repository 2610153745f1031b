// Part of the Android stand-in: audio. The phone plays nothing aloud; it keeps the volume of its
// streams and which asset a media player is playing (Phone.AudioPlaying), which the screen shows.
using System.Collections.Generic;
using Android.Content.Res;
using Android.StandIn;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }

    public enum VolumeNotificationFlags { None = 0, ShowUi = 1 }

    public class AudioManager : Java.Lang.Object
    {
        const int MaxVolume = 15;
        readonly Dictionary<Stream, int> _volumes = new Dictionary<Stream, int>();

        public int GetStreamMaxVolume(Stream streamType) => MaxVolume;

        public int GetStreamVolume(Stream streamType) => _volumes.TryGetValue(streamType, out var volume) ? volume : MaxVolume / 2;

        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags) => _volumes[streamType] = System.Math.Clamp(index, 0, MaxVolume);
    }

    public class MediaPlayer : Java.Lang.Object
    {
        string _source;
        bool _prepared;

        public bool IsPlaying { get; private set; }

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => _source = fd.Name;

        public void Prepare()
        {
            if (_source == null)
                throw new System.InvalidOperationException("No data source");
            _prepared = true;
        }

        public void Start()
        {
            if (!_prepared)
                throw new System.InvalidOperationException("Not prepared");
            IsPlaying = true;
            Phone.Current.AudioPlaying = _source;
        }

        public void Pause() => SetStopped(false);

        public void Stop() => SetStopped(true);

        public void Release() => SetStopped(true);

        void SetStopped(bool unprepare)
        {
            if (IsPlaying && Phone.Current.AudioPlaying == _source)
                Phone.Current.AudioPlaying = null;
            IsPlaying = false;
            _prepared &= !unprepare;
        }
    }
}
