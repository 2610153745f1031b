// Part of the Android stand-in: a bundle of named values (intent extras, saved state, arguments).
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle bundle)
        {
            if (bundle != null)
                foreach (var pair in bundle.Values)
                    Values[pair.Key] = pair.Value;
        }

        public bool ContainsKey(string key) => Values.ContainsKey(key);

        public void Remove(string key) => Values.Remove(key);

        public ICollection<string> KeySet() => Values.Keys;

        public void PutString(string key, string value) => Values[key] = value;

        public string GetString(string key) => Get<string>(key, null);

        public string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public void PutInt(string key, int value) => Values[key] = value;

        public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public void PutLong(string key, long value) => Values[key] = value;

        public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);

        public void PutBoolean(string key, bool value) => Values[key] = value;

        public bool GetBoolean(string key, bool defaultValue = false) => Get(key, defaultValue);

        public void PutBundle(string key, Bundle value) => Values[key] = value;

        public Bundle GetBundle(string key) => Get<Bundle>(key, null);

        T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
    }
}
