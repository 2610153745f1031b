namespace QuasaDex.Core.Droid
{
	/// <summary>
	/// A fragment that gets the first chance to consume a back press.
	/// </summary>
	public interface IBackPressHandlingFragment
	{
		/// <summary>
		/// True when the fragment consumed the back press.
		/// </summary>
		bool OnHandleBackPress();
	}
}
