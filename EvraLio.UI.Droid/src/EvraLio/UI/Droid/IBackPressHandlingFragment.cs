namespace EvraLio.UI.Droid
{
	/// <summary>
	/// A fragment that gets the first chance to consume a back press.
	/// </summary>
	public interface IBackPressHandlingFragment
	{
		bool OnHandleBackPress();
	}
}
