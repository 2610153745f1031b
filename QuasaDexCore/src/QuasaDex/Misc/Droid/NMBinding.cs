using System;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace QuasaDex.Misc.Droid
{
	#region NMBinding
	public static class NMBinding
	{
		/// <summary>
		/// Target of an Action&lt;object&gt;, which gets each new value of the bound source.
		/// </summary>
		public const string Object = "Object";
	}
	#endregion

	#region NMObjectTargetBinding
	/// <summary>
	/// Hands every value of the source to the bound Action&lt;object&gt;, null included.
	/// </summary>
	public class NMObjectTargetBinding : MvxTargetBinding
	{
		public NMObjectTargetBinding(Action<object> action) : base(action)
		{
		}

		public override Type TargetType => typeof(object);

		public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

		public override void SetValue(object value)
		{
			(Target as Action<object>)?.Invoke(value);
		}
	}
	#endregion
}
