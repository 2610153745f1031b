// Part of the Android stand-in: audio.
using Android.StandIn;

namespace Android.Media
{
    public enum Stream { Music = 3 }

    public enum VolumeNotificationFlags { None = 0 }

    public enum AudioUsageKind { Alarm = 4, Notification = 5 }

    public class AudioAttributes : Java.Lang.Object
    {
        public AudioUsageKind Usage { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly AudioAttributes _attributes = new AudioAttributes();

            public Builder SetUsage(AudioUsageKind usage)
            {
                _attributes.Usage = usage;
                return this;
            }

            public AudioAttributes Build() => _attributes;
        }
    }

    public class AudioManager : Java.Lang.Object
    {
        /// <summary>
        /// Fixed at 15 for every stream; a real device reports its own maximum.
        /// </summary>
        public int GetStreamMaxVolume(Stream streamType) => 15;

        internal int Volume { get; private set; } = 7;

        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags) => Volume = System.Math.Clamp(index, 0, 15);
    }

    public class MediaPlayer : Java.Lang.Object
    {
        string _source;
        bool _prepared;

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Only remembers the descriptor's name; the offset and length are ignored and nothing is
        /// read.
        /// </summary>
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => _source = fd.Name;

        public void Prepare() => _prepared = _source != null ? true : throw new System.InvalidOperationException("No data source");

        public void Start()
        {
            if (!_prepared)
                throw new System.InvalidOperationException("Not prepared");
            IsPlaying = true;
            Phone.Current.AudioPlaying = _source;
        }

        public void Pause() => Stop(false);

        public void Stop() => Stop(true);

        public void Release() => Stop(true);

        void Stop(bool unprepare)
        {
            if (IsPlaying && Phone.Current.AudioPlaying == _source)
                Phone.Current.AudioPlaying = null;
            IsPlaying = false;
            _prepared &= !unprepare;
        }
    }
}
