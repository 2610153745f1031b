namespace QuasaDex.Core.Droid
{
	/// <summary>
	/// An activity whose toolbar shows the title of the fragment on screen.
	/// </summary>
	public interface IToolbarProvidingActivity
	{
		void SetToolbarTitle(string title);
	}
}
