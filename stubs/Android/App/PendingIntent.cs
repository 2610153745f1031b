// Part of the Android stand-in: pending intents, sent later by an alarm or a tapped notification.
using System;
using Android.Content;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Context _context;
        readonly int _requestCode;
        readonly bool _activity;

        PendingIntent(Context context, int requestCode, Intent intent, bool activity)
        {
            _context = context;
            _requestCode = requestCode;
            Intent = intent;
            _activity = activity;
        }

        internal Intent Intent { get; }

        /// <summary>
        /// The flags are ignored here; on Android, UpdateCurrent replaces the extras of a matching
        /// pending intent and Immutable stops the intent from being filled in when it is sent.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent, false);
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent, true);
        }

        public void Send()
        {
            if (_activity)
                _context.StartActivity(Intent);
            else
                _context.SendBroadcast(Intent);
        }

        // Two pending intents are the same when kind, request code, action, data and class match (extras do not count).
        public override bool Equals(object obj)
        {
            // Android's match also compares type, package and categories, which this stub does
            // not.
            return obj is PendingIntent other && other._activity == _activity && other._requestCode == _requestCode
                && other.Intent.Action == Intent.Action && other.Intent.Data?.ToString() == Intent.Data?.ToString()
                && other.Intent.ComponentType == Intent.ComponentType;
        }

        public override int GetHashCode() => HashCode.Combine(_activity, _requestCode, Intent.Action, Intent.Data?.ToString());
    }
}
