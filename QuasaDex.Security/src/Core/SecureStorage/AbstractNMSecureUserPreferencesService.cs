/*
 * Leaves raw string storage and removal to subclasses and builds typed bool and int access on top.
 * Values are written as their ToString text and parsed back, with the caller's default used when
 * that fails.
 */
using System;

namespace QuasaDex.Security.Core.SecureStorage
{
    public abstract class AbstractNMSecureUserPreferencesService : INMSecureUserPreferencesService
    {
        public abstract string GetString(string key);

        public abstract void PutString(string key, string value);

        public abstract void Remove(string key);

        public bool GetBool(string key, bool defaultValue)
        {
            var value = GetString(key);
            bool boolValue;
            // Boolean.TryParse ignores case, so the "True" written by PutBool reads back as true;
            // a missing key or any other text gives defaultValue.
            if (value != null && Boolean.TryParse(value, out boolValue))
                return boolValue;
            return defaultValue;
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            var value = GetString(key);
            int intValue;
            // A missing key, non-numeric text or a value beyond Int32 range such as "3000000000"
            // all return defaultValue.
            if (value != null && Int32.TryParse(value, out intValue))
                return intValue;
            return defaultValue;
        }

        public void PutInt(string key, int value)
        {
            PutString(key, value.ToString());
        }

        public void PutBool(string key, bool value)
        {
            PutString(key, value.ToString());
        }
    }
}
