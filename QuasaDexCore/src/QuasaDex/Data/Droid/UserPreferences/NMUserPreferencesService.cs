/*
 * Stores preferences in Android SharedPreferences, in the private file named after the package
 * plus "_preferences". Each write calls Commit, which writes synchronously before returning.
 */
using Android.App;
using Android.Content;
using QuasaDex.Data.Core.UserPreferences;

namespace QuasaDex.Data.Droid.UserPreferences
{
	public class NMUserPreferencesService : INMUserPreferencesService
	{
		#region Fields
		readonly ISharedPreferences _preferences;
		#endregion

		#region Interface
		public NMUserPreferencesService()
		{
			var context = Application.Context;
			// Application.Context must already be set when this service is constructed.
			_preferences = context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
		}
		#endregion

		#region INMUserPreferencesService implementation
		public string GetString(string key)
		{
			return _preferences.GetString(key, null);
		}

		public void PutString(string key, string value)
		{
			// A null value is not stored; it removes the key, so a later GetString returns null.
			if (value == null)
				Remove(key);
			else
				_preferences.Edit().PutString(key, value).Commit();
		}

		public bool GetBool(string key, bool defaultValue)
		{
			return _preferences.GetBoolean(key, defaultValue);
		}

		public void PutBool(string key, bool value)
		{
			_preferences.Edit().PutBoolean(key, value).Commit();
		}

		public void Remove(string key)
		{
			_preferences.Edit().Remove(key).Commit();
		}
		#endregion
	}
}
