using System;
using Com.Airbnb.Lottie;
using MvvmCross.Binding.Bindings.Target;

namespace QuasaDex.Widgets.Droid
{
	#region NMLottieAnimationAssetNameBinding
	/// <summary>
	/// Binding target "AssetName" of a Lottie view: shows and plays the animation of the asset with
	/// the bound name; an empty name leaves the view as it is.
	/// </summary>
	public class NMLottieAnimationAssetNameBinding : MvxTargetBinding
	{
		public NMLottieAnimationAssetNameBinding(LottieAnimationView view) : base(view)
		{
		}

		public override Type TargetType => typeof(string);

		public override void SetValue(object value)
		{
			var assetName = value as string;
			if (!(Target is LottieAnimationView view) || string.IsNullOrEmpty(assetName))
				return;

			view.SetAnimation(assetName);
			view.PlayAnimation();
		}
	}
	#endregion
}
