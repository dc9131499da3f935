/*
 * An ImageView that measures itself as a square, using the smaller of its measured width and
 * height for both sides. It shows the gridSelected drawable as its background while Selected is
 * true.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;

namespace mp.Controls
{
    [Register("mp/Controls/SquareImageControl")]
    public class SquareImageControl : ImageView
    {
        private Boolean _selected;
        private Int32 _wrapContent;
        /// <summary>
        /// Setting it switches the background between the gridSelected drawable and none, then
        /// requests a new layout.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                UpdateView();
            }
        }
        public int WrapContent
        {
            get
            {
                return _wrapContent;
            }
            private set
            {
                _wrapContent = value;
            }
        }

        public SquareImageControl(Context context) : base(context)
        {
        }

        public SquareImageControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SquareImageControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// base.OnMeasure runs first. The smaller of the two measured sizes is then used for both
        /// sides.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var width = MeasuredWidth;
            var height = MeasuredHeight;

            // For example, 300 x 200 becomes 200 x 200. At most one of the two checks can change
            // anything.
            if (width > height)
                width = height;

            if (height > width)
                height = width;

            SetMeasuredDimension(width, height);
        }

        private void UpdateView()
        {
            if (_selected)
            {
                Background = ContextCompat.GetDrawable(Context, Resource.Drawable.gridSelected);
            }
            else
            {
                // A null background removes any background drawable, including one set in XML.
                Background = null;
            }
            RequestLayout();
        }
    }
}
