/*
 * Sets per-item insets for a RecyclerView grid of _gridSize columns. Each item's row and column
 * are derived from its adapter position: the row decides the top inset, and the column decides the
 * left and right insets. The side insets are computed from how much narrower an item is than an
 * equal share of the parent width once the gaps are removed.
 */
using Android.Graphics;
using Android.Views;

using AndroidX.RecyclerView.Widget;

using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace EvraLio.UI.Droid
{
	public class AnalysisOverviewCategoryItemDecoration : ItemDecoration
    {
        private readonly int _gridSpacing;
        private readonly int _gridSize;

		public AnalysisOverviewCategoryItemDecoration(int gridSpacing, int gridSize)
		{
            _gridSpacing = gridSpacing;
            _gridSize = gridSize;
		}

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
        {
            // E.g. width 1000, spacing 30, 3 columns: itemWidth is (1000 - 60) / 3, cut to 313,
            // and offset is 333 - 313 = 20.
            var itemWidth = (int)((parent.Width - (float)_gridSpacing * (_gridSize - 1)) / _gridSize);
            int offset = (parent.Width / _gridSize) - itemWidth;
            int frameItemPosition = parent.GetChildAdapterPosition(view);

            // Positions below _gridSize form the first row and get no top inset; every later row
            // sits _gridSpacing below the row above.
            if (frameItemPosition < _gridSize)
            {
                outRect.Top = 0;
            } else
            {
                outRect.Top = _gridSpacing;
            }

            // With the numbers above, a left item gets Right 40, the middle item Left 10 and Right
            // 10, and a right item Left 40.
            if (frameItemPosition % _gridSize == 0)
            {
                // left item
                outRect.Left = 0;
                outRect.Right = offset * 2;

            } else if ((frameItemPosition + 1) % _gridSize == 0)
            {
                // right item
                outRect.Right = 0;
                outRect.Left = offset * 2;
            } else if (frameItemPosition % _gridSize == 1)
            {
                // The item just after a left item needs extra left inset to balance the first
                // column.
                outRect.Left = _gridSpacing - offset;
                // When the second column is also the second-to-last, as with 3 columns, its right
                // inset is reduced the same way as its left.
                if ((frameItemPosition + 2) % _gridSize == 0)
                {
                    outRect.Right = _gridSpacing - offset;
                } else
                {
                    outRect.Right = _gridSpacing / 2;
                }
            } else if ((frameItemPosition + 2) % _gridSize == 0)
            {
                // A second-to-last column that is not the second column: half spacing on the left,
                // the reduced inset toward the last column.
                outRect.Left = _gridSpacing / 2;
                outRect.Right = _gridSpacing - offset;
            } else
            {
                // Inner columns split _gridSpacing evenly between their two sides.
                outRect.Left = _gridSpacing / 2;
                outRect.Right = _gridSpacing / 2;
            }

            // Rows are separated only by the top inset.
            outRect.Bottom = 0;
        }
    }
}
