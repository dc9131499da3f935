/*
 * A LinearLayout that wraps an EditText with two image buttons toggling whether the entered text
 * is masked. The hint attribute is read in Initialize. OnFinishInflate finds the children from the
 * password_text layout, applies the hint and wires the buttons. The view button reveals the text
 * and swaps to the hide button, and the hide button masks it again and swaps back. Text reads and
 * writes the EditText directly, so it relies on OnFinishInflate having run.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text.Method;
using Android.Util;
using Android.Widget;

namespace mp.Controls
{
    [Register("mp/Controls/PasswordEditText")]
    public class PasswordEditText : LinearLayout
    {
        /// <summary>
        /// Defaults to empty, so when no hint attribute is set, the layout's own hint stays in
        /// place.
        /// </summary>
        public String Hint { get; set; } = "";
        public String Text { get { return _editText.Text; } set { _editText.Text = value; } }

        private EditText _editText;
        private ImageView _viewButton;
        private ImageView _hideButton;

        public PasswordEditText(Context context) : base(context)
        {
            Initialize(null);
        }

        public PasswordEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public PasswordEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            Inflate(Context, Resource.Layout.password_text, this);

            if (attrs != null)
            {
                Android.Content.Res.TypedArray res = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.PasswordEditText, 0, 0);

                int n = res.IndexCount;
                for (int i = 0; i < n; ++i)
                {
                    int attr = res.GetIndex(i);
                    switch (attr)
                    {
                        case Resource.Styleable.PasswordEditText_hint:
                            Hint = res.GetString(attr);
                            break;
                    }
                }
            }
        }
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            _editText = FindViewById<EditText>(Resource.Id.editText);
            // Only a non-empty Hint overrides the layout's hint. A Hint assigned after this point
            // is not applied to the EditText.
            if (Hint.Length > 0) _editText.Hint = Hint;
            _viewButton = FindViewById<ImageView>(Resource.Id.viewPassword);
            _hideButton = FindViewById<ImageView>(Resource.Id.hidePassword);

            _hideButton.Click += delegate (object sender, System.EventArgs e)
            {
                _viewButton.Visibility = Android.Views.ViewStates.Visible;
                _hideButton.Visibility = Android.Views.ViewStates.Gone;
                // PasswordTransformationMethod masks each character.
                // HideReturnsTransformationMethod, used by the other button, shows the text as
                // typed.
                _editText.TransformationMethod = PasswordTransformationMethod.Instance;
            };
            _viewButton.Click += delegate (object sender, System.EventArgs e)
            {
                _viewButton.Visibility = Android.Views.ViewStates.Gone;
                _hideButton.Visibility = Android.Views.ViewStates.Visible;
                _editText.TransformationMethod = HideReturnsTransformationMethod.Instance;
            };
        }
    }
}
