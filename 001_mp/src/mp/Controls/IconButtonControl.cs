/*
 * A clickable compound view that inflates the icon_button layout into itself and shows a text and
 * a drawable. Its background is the gridSelected colour when selected and white otherwise. Text
 * and icon come from XML attributes or from the properties. Each property setter calls
 * UpdateControl, which does nothing until the child views have been found in OnFinishInflate or
 * OnAttachedToWindow. A click marks the control selected, raises ButtonClick, and then repaints.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Content.Res;

namespace mp.Controls
{
    [Register("mp/Controls/IconButtonControl")]
    public class IconButtonControl : LinearLayout
    {
        /// <summary>
        /// Raised on each click, after Selected has become true but before the background is
        /// repainted.
        /// </summary>
        public event ClickEventHandler ButtonClick;
        public Boolean Selected { get { return _selected; } set { _selected = value; UpdateControl(); } }
        public string Text { get { return _Text; } set { _Text = value; UpdateControl(); } }
        public Drawable Icon { get { return _icon; } set { _icon = value; UpdateControl(); } }

        private Boolean _selected;
        /// <summary>
        /// Backing field for Text. Assigning it directly skips the repaint that the Text setter
        /// performs.
        /// </summary>
        public string _Text;
        private Drawable _icon = null;
        private TextView _textView;
        private ImageView _imageView;

        public IconButtonControl(Context context) : base(context)
        {
            Initialize(null);
        }

        public IconButtonControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public IconButtonControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(attrs);
        }

        public IconButtonControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            // The layout is inflated here, but the child views are not looked up yet, so the
            // setters called below only store their values.
            Inflate(Context, Resource.Layout.icon_button, this);

            Orientation = Android.Widget.Orientation.Vertical;
            if (attrs != null)
            {
                TypedArray res = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.IconButtonControl, 0, 0);

                int n = res.IndexCount;
                for (int i = 0; i < n; ++i)
                {
                    int attr = res.GetIndex(i);
                    switch (attr)
                    {
                        case Resource.Styleable.IconButtonControl_imageSource:
                            int resId = res.GetResourceId(attr, 0);
                            // A missing resource reads as 0, so the icon is left unset rather than
                            // loaded.
                            if (resId > 0) Icon = AppCompatResources.GetDrawable(Context, resId);
                            break;

                        case Resource.Styleable.IconButtonControl_imageText:
                            Text = res.GetString(attr);
                            break;
                    }
                }
            }
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            FindControls();
            UpdateControl();
        }

        private void FindControls()
        {
            _textView = FindViewById<TextView>(Resource.Id.text);
            _imageView = FindViewById<ImageView>(Resource.Id.image);

            // Removing before adding keeps exactly one click handler, since FindControls runs from
            // OnFinishInflate and again on every attach to a window.
            Click -= OnControlClick;
            Click += OnControlClick;
        }

        private void OnControlClick(object sender, EventArgs eventArgs)
        {
            _selected = true;
            ButtonClick?.Invoke(this, eventArgs);
            UpdateControl();
        }

        protected override void OnAttachedToWindow ()
        {
            base.OnAttachedToWindow();

            FindControls();
            UpdateControl();
        }

        /// <summary>
        /// Only _textView is checked, because FindControls sets both child views together. For
        /// example, Selected true loads the gridSelected colour as the background, and false loads
        /// white.
        /// </summary>
        private void UpdateControl()
        {
            if (_textView != null)
            {
                _textView.Text = _Text;
                _imageView.SetImageDrawable(_icon);
                Background = AppCompatResources.GetDrawable(Context, _selected ? Resource.Color.gridSelected : Android.Resource.Color.White);
            }
        }

        public delegate void ClickEventHandler(object sender, EventArgs eventArgs);
    }
}
