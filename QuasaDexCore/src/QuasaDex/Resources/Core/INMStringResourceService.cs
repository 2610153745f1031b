namespace QuasaDex.Resources.Core
{
	public interface INMStringResourceService
	{
		/// <summary>
		/// Returns null when no string of that name exists.
		/// </summary>
		string GetString(string name);
	}
}
