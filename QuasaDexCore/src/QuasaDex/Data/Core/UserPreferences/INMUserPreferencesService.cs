namespace QuasaDex.Data.Core.UserPreferences
{
	/// <summary>
	/// Plain (not encrypted) key-value preferences of the app.
	/// </summary>
	public interface INMUserPreferencesService
	{
		/// <summary>
		/// Returns null when the key is missing.
		/// </summary>
		string GetString(string key);
		/// <summary>
		/// A null value removes the key.
		/// </summary>
		void PutString(string key, string value);
		bool GetBool(string key, bool defaultValue);
		void PutBool(string key, bool value);
		void Remove(string key);
	}
}
