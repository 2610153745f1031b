namespace QuasaDex.Resources.Core
{
	/// <summary>
	/// The platform's lookup of localized strings by their name.
	/// </summary>
	public interface INMStringResourceService
	{
		/// <summary>
		/// Returns null when no string of that name exists.
		/// </summary>
		string GetString(string name);
	}
}
