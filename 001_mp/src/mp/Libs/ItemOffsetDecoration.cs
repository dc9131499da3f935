/*
 * Adds spacing between the cells of a grid RecyclerView. Each item gets the offset above it unless
 * it sits in the first row, and to its right unless it sits in the last column.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace mp.Libs
{
    public class ItemOffsetDecoration : RecyclerView.ItemDecoration
    {
        private int offset;

        private int spanCount;

        public ItemOffsetDecoration(int columns, int itemOffset)
        {
            spanCount = columns;
            offset = itemOffset;
        }

        /// <summary>
        /// Resolves the dimension resource to pixels before delegating to the other constructor.
        /// </summary>
        public ItemOffsetDecoration(Context context, int columns, int itemOffsetId)
               : this(columns, context.Resources.GetDimensionPixelSize(itemOffsetId))
        {
        }

        /// <summary>
        /// Example with 3 columns and offset 8: position 0 gets right 8 and top 0, position 2 gets
        /// right 0, and position 3 gets top 8 and right 8. spanCount must be positive, because it
        /// is the modulo divisor.
        /// </summary>
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            var position = parent.GetChildLayoutPosition(view);
            if (position > (spanCount - 1))
                outRect.Top = offset;
            if ((position + 1) % spanCount != 0)
                outRect.Right = offset;
        }
    }
}
