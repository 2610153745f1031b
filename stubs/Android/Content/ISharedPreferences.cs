// Part of the Android stand-in: shared preferences, an XML file per name in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        bool GetBoolean(string key, bool defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor Remove(string key);

        bool Commit();
    }

    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly object FileLock = new object();
        readonly string _path;

        public SharedPreferences(string path)
        {
            _path = path;
        }

        public string GetString(string key, string defValue) => Read().TryGetValue(key, out var v) && v is string s ? s : defValue;

        public bool GetBoolean(string key, bool defValue) => Read().TryGetValue(key, out var v) && v is bool b ? b : defValue;

        public ISharedPreferencesEditor Edit() => new Editor(this);

        Dictionary<string, object> Read()
        {
            lock (FileLock)
            {
                if (!File.Exists(_path))
                    return new Dictionary<string, object>();
                return XDocument.Load(_path).Root.Elements().ToDictionary(e => (string)e.Attribute("name"),
                    e => e.Name == "boolean" ? (object)(bool)e.Attribute("value") : e.Value);
            }
        }

        void Change(List<(string key, object value, bool remove)> changes)
        {
            lock (FileLock)
            {
                var values = Read();
                foreach (var change in changes)
                {
                    if (change.remove || change.value == null)
                        values.Remove(change.key);
                    else
                        values[change.key] = change.value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                new XDocument(new XElement("map", values.Select(p => p.Value is bool b
                    ? new XElement("boolean", new XAttribute("name", p.Key), new XAttribute("value", b))
                    : new XElement("string", new XAttribute("name", p.Key), p.Value)))).Save(_path);
            }
        }

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences _preferences;
            readonly List<(string key, object value, bool remove)> _changes = new List<(string, object, bool)>();

            public Editor(SharedPreferences preferences)
            {
                _preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => Add(key, value, false);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Add(key, value, false);

            public ISharedPreferencesEditor Remove(string key) => Add(key, null, true);

            public bool Commit()
            {
                _preferences.Change(_changes);
                _changes.Clear();
                return true;
            }

            ISharedPreferencesEditor Add(string key, object value, bool remove)
            {
                _changes.Add((key, value, remove));
                return this;
            }
        }
    }
}
