/*
 * Contract for a key-value preference store with string, bool and int accessors; the typed getters
 * take a default value.
 */
namespace QuasaDex.Security.Core.SecureStorage
{
    public interface INMSecureUserPreferencesService
    {
        void PutString(string key, string value);

        string GetString(string key);

        void PutBool(string key, bool value);

        bool GetBool(string key, bool defaultValue);

        void PutInt(string key, int value);

        int GetInt(string key, int defaultValue);

        void Remove(string key);
    }
}
