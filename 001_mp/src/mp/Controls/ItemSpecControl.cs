/*
 * A RelativeLayout that shows a text label with an optional icon. Drawable, text, padding, pixel
 * size and text colour can be set from XML attributes or from the properties. Each setter calls
 * UpdateControl, which looks up the children of the inflated item_spec layout and applies all
 * stored values. OnFinishInflate also adds the padding to the top and bottom, and replaces the
 * control's layout parameters with wrap-content ones that carry a 10 dp right margin.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;

namespace mp.Controls
{
    [Register("mp/Controls/ItemSpecControl")]
    public class ItemSpecControl : RelativeLayout
    {
        private TextView _textView;
        private ImageView _imageView;

        private Drawable _icon;
        private string _text;
        /// <summary>
        /// Extra pixels added to the top and bottom padding, applied only in OnFinishInflate. Later
        /// changes trigger UpdateControl, which does not touch padding.
        /// </summary>
        private int _padding;
        /// <summary>
        /// Pixel size used both as the text size and as the icon's width and height. A value of 0
        /// leaves both as the layout defines them.
        /// </summary>
        private int _size;
        private ColorStateList _textColor;

        public Drawable Icon { get { return _icon; } set { _icon = value; UpdateControl(); } }
        public string Text { get { return _text; } set { _text = value; UpdateControl(); } }
        public int Padding { get { return _padding; } set { _padding = value; UpdateControl(); } }
        public int Size { get { return _size; } set { _size = value; UpdateControl(); } }
        public ColorStateList TextColor { get { return _textColor; } set { _textColor = value; UpdateControl(); } }

        public ItemSpecControl(Context context) : base(context)
        {
            Initialize(null);
        }

        public ItemSpecControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public ItemSpecControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            // item_spec is inflated into this view before the attributes are read, so
            // UpdateControl already finds the child views during the setter calls below.
            Inflate(Context, Resource.Layout.item_spec, this);

            if (attrs != null)
            {
                TypedArray res = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ItemSpecControl, 0, 0);

                int n = res.IndexCount;
                for (int i = 0; i < n; ++i)
                {
                    int attr = res.GetIndex(i);
                    switch (attr) {
                        case Resource.Styleable.ItemSpecControl_imageSource:
                            int resId = res.GetResourceId(attr, 0);
                            if (resId > 0) Icon = ContextCompat.GetDrawable(Context, resId);
                            break;

                        case Resource.Styleable.ItemSpecControl_imagePadding:
                            // GetDimensionPixelSize turns a dimension such as 4dp into whole
                            // pixels for the current screen density.
                            Padding = res.GetDimensionPixelSize(attr, 0);
                            break;

                        case Resource.Styleable.ItemSpecControl_imageSize:
                            Size = res.GetDimensionPixelSize(attr, 0);
                            break;

                        case Resource.Styleable.ItemSpecControl_imageText:
                            Text = res.GetString(attr);
                            break;

                        case Resource.Styleable.ItemSpecControl_imageTextColor:
                            TextColor = res.GetColorStateList(attr);
                            break;
                    }
                }
            }
        }
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            // Adds _padding to the existing vertical padding. For example, a top padding of 8 px
            // with _padding 4 becomes 12, and the bottom padding grows the same way.
            SetPadding(PaddingLeft, PaddingTop + _padding, PaddingRight, PaddingBottom + _padding);

            // -2 is WRAP_CONTENT for both sides. Assigning these parameters replaces whatever
            // layout parameters the control had before.
            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(-2, -2);
            // 10 dp converted to pixels and truncated: at a density of 2.0 this gives 20.
            int rightMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Context.Resources.DisplayMetrics);
            lp.SetMargins(lp.LeftMargin, lp.TopMargin, rightMargin, lp.BottomMargin);
            LayoutParameters = lp;

            UpdateControl();
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            UpdateControl();
        }

        private void UpdateControl()
        {
            // The children are looked up again on every update rather than cached.
            _textView = FindViewById<TextView>(Resource.Id.text);
            _imageView = FindViewById<ImageView>(Resource.Id.image);

            if (_textView != null)
            {
                _textView.Text = _text;
                // With Px, SetTextSize uses Size as raw pixels, matching the pixel value read from
                // imageSize.
                if (Size > 0) _textView.SetTextSize(ComplexUnitType.Px, Size);
                if (TextColor != null) _textView.SetTextColor(TextColor);
            }

            if (_imageView != null)
            {
                // The icon is hidden when there is no drawable or no text. For example, an icon
                // with an empty Text still ends up Gone. The early return also skips the sizing
                // and tint below.
                if (_icon == null || String.IsNullOrEmpty(_text))
                {
                    _imageView.Visibility = Android.Views.ViewStates.Gone;
                    return;
                }
                else
                {
                    _imageView.Visibility = Android.Views.ViewStates.Visible;

                    _imageView.SetImageDrawable(_icon);
                    if (Size > 0)
                    {
                        _imageView.LayoutParameters.Width = Size;
                        _imageView.LayoutParameters.Height = Size;
                    }
                    // The text colour list also tints the icon, so both follow the same state
                    // colours.
                    if (TextColor != null) ImageViewCompat.SetImageTintList(_imageView, TextColor);
                }
            }
        }
    }
}
