/*
 * A vertical LinearLayout holding an image, a caption and a check mark from the sqGridImageView
 * layout. Label and Checked can be set from XML. Label, Checked and Selected each store a value
 * and call UpdateView. UpdateView hides the caption when the label is blank, shows the check mark
 * only when checked, passes the selected flag to the image view and requests a new layout.
 * UpdateView skips any child view not yet found, and values set earlier are applied once
 * OnFinishInflate locates the children.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace mp.Controls
{
    [Register("mp/Controls/SquareGridImageControl")]
    public class SquareGridImageControl : LinearLayout
    {
        private ImageView _imageView;
        private Boolean _selected;
        private TextView _textView;
        private string _label;
        public ImageView Image { get { return _imageView; } private set { _imageView = value; } }

        public bool Selected { get { return _selected; } set { _selected = value; UpdateView(); } }
        public string Label { get { return _label; } set { _label = value; UpdateView(); } }

        private ImageView _checkedView;
        private bool _checked;
        public bool Checked { get { return _checked; } set { _checked = value; UpdateView(); } }

        private int _wrapContent;
        public int WrapContent { get { return _wrapContent; } private set { _wrapContent = value; } }

        public SquareGridImageControl(Context context) : base(context)
        {
            Initialize(null);
        }

        public SquareGridImageControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public SquareGridImageControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            Inflate(Context, Resource.Layout.sqGridImageView, this);
            Orientation = Orientation.Vertical;

            if (attrs != null)
            {
                Android.Content.Res.TypedArray res = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SquareGridImageControl, 0, 0);

                int n = res.IndexCount;
                for (int i = 0; i < n; ++i)
                {
                    int attr = res.GetIndex(i);
                    switch (attr)
                    {
                        case Resource.Styleable.SquareGridImageControl_sgi_label:
                            Label = res.GetString(attr);
                            break;

                        case Resource.Styleable.SquareGridImageControl_sgi_checked:
                            // Falls back to false when the attribute has no boolean value.
                            Checked = res.GetBoolean(attr, false);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Looks up the three children and applies any Label and Checked values that were read from
        /// attributes before the children were found.
        /// </summary>
        protected override void OnFinishInflate()
        {
            Image = FindViewById<ImageView>(Resource.Id.image);
            _textView = FindViewById<TextView>(Resource.Id.image_text);
            _checkedView = FindViewById<ImageView>(Resource.Id.checked_mark);
            UpdateView();
        }

        private void UpdateView()
        {
            if (_textView != null)
            {
                _textView.Text = _label;
                // Blank means null, empty or whitespace only. For example, a label of two spaces
                // is set to Gone, so it takes no space.
                _textView.Visibility = string.IsNullOrWhiteSpace(_label) ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            }
            if (_imageView != null)
            {
                // Sets the image view's own selected state. No background is changed here.
                _imageView.Selected = _selected;
            }
            if (_checkedView != null)
            {
                _checkedView.Visibility = _checked ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            }
            // Runs on every property change, even before any child view has been found.
            RequestLayout();
        }
    }
}
