/*
 * Draws a shadow strip under RecyclerView items that fades from translucent black to transparent.
 * Every constructor feeds into the one that stores a pixel height and a per-child predicate. When
 * no predicate is given, the default skips adapter position 0, and also the last position if the
 * flag is set. On each draw pass, OnDrawOver asks the predicate about each attached child and
 * paints a gradient rectangle just below it.
 */
using System;
using Android.Graphics;
using Android.Views;
using AndroidX.Core.Graphics;
using AndroidX.RecyclerView.Widget;

namespace EvraLio.UI.Droid
{
	public class DropShadowItemDecoration : RecyclerView.ItemDecoration
	{
		private const int DefaultShadowHeightInDp = 4;

		private readonly int _shadowHeightInPx;
		private readonly Func<RecyclerView, View, bool> _shouldDrawDecorationForChildCallback;
		private readonly Paint _paint;

		public DropShadowItemDecoration() : this(DimensionUtils.DpToPx(DefaultShadowHeightInDp))
		{
		}

		public DropShadowItemDecoration(bool hideShadowOnLastChild) : this(DimensionUtils.DpToPx(DefaultShadowHeightInDp), hideShadowOnLastChild)
		{
		}

		public DropShadowItemDecoration(Func<RecyclerView, View, bool> shouldDrawDecorationForChildCallback) : this(DimensionUtils.DpToPx(DefaultShadowHeightInDp), shouldDrawDecorationForChildCallback)
		{
		}

		public DropShadowItemDecoration(int shadowHeightInPx) : this(shadowHeightInPx, false)
		{
		}

		/// <summary>
		/// The predicate is the inverse of the check, so the shadow is skipped for the first item
		/// and, when the flag is true, the last item.
		/// </summary>
		public DropShadowItemDecoration(int shadowHeightInPx, bool hideShadowOnLastChild) : this(shadowHeightInPx, (parent, child) => !IsFirstOrOptionallyLastChild(parent, child, hideShadowOnLastChild))
		{
		}

		/// <summary>
		/// An alpha of 68 out of 255 gives black at about 27% opacity.
		/// </summary>
		private readonly Android.Graphics.Color _shadowGradientStartColor = new Android.Graphics.Color(ColorUtils.SetAlphaComponent((int)Android.Graphics.Color.Black, 68));
		private readonly Android.Graphics.Color _shadowGradientEndColor = Android.Graphics.Color.Transparent;
		public DropShadowItemDecoration(int shadowHeightInPx, Func<RecyclerView, View, bool> shouldDrawDecorationForChildCallback)
		{
			_shadowHeightInPx = shadowHeightInPx;
			_shouldDrawDecorationForChildCallback = shouldDrawDecorationForChildCallback;

			_paint = new Paint();
			_paint.SetStyle(Paint.Style.Fill);
		}

		public override void OnDraw(global::Android.Graphics.Canvas c, global::AndroidX.RecyclerView.Widget.RecyclerView parent, RecyclerView.State state)
		{
			base.OnDraw(c, parent, state);
		}

		/// <summary>
		/// Item offsets are never overridden, so no space is reserved and the strip is painted over
		/// whatever lies below the child.
		/// </summary>
		public override void OnDrawOver(Canvas c, RecyclerView parent, RecyclerView.State state)
		{
			for (int i = 0; i < parent.ChildCount; i++)
			{
				View child = parent.GetChildAt(i);
				if (!_shouldDrawDecorationForChildCallback(parent, child))
				{
					continue;
				}

				var layoutParams = child.LayoutParameters as RecyclerView.LayoutParams;
				// The strip starts below the bottom margin: with Bottom 200 and margin 8, top is
				// 208, and a 10 px height fills 208 to 218.
				int top = child.Bottom + layoutParams.BottomMargin;

				// Each child needs a new gradient because the gradient's coordinates are tied to
				// that child's top.
				_paint.SetShader(new LinearGradient(0, top, 0, top + _shadowHeightInPx, _shadowGradientStartColor, _shadowGradientEndColor, Shader.TileMode.Mirror));
				c.DrawRect(new Rect(child.Left, top, child.Right, top + _shadowHeightInPx), _paint);
			}
		}

		private static bool IsFirstOrOptionallyLastChild(RecyclerView parent, View child, bool includeLastChild)
		{
			int position = parent.GetChildAdapterPosition(child);

			// With 5 items, position 4 is the last one.
			if (position == 0 || (includeLastChild && position == parent.GetAdapter().ItemCount - 1))
			{
				return true;
			}

			return false;
		}
	}
}
