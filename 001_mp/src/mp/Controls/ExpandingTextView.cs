using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace mp.Controls
{
    /// <summary>
    /// Shows text cut to MaxHeight pixels with a "more" link; tapping it animates the text to its
    /// full measured height, and it never collapses again.
    /// </summary>
    public class ExpandingTextView : RelativeLayout
    {
        private TextView mTextView;
        private TextView mMoreLessView;
        private int maxExpandedTextViewHeight;
        private bool showingMoreText = false;
        public string _Text;
        private int _MaxHeight;
        /// <summary>
        /// Setting Text or MaxHeight before the child views are bound only stores the value;
        /// OnFinishInflate applies it later.
        /// </summary>
        public string Text { get { return _Text; } set { _Text = value; UpdateViews(); } }
        public int MaxHeight { get { return _MaxHeight; } set { _MaxHeight = value; UpdateViews(); } }
        public ExpandingTextView(Context context) : base(context)
        {
            Init();
            SetWidgetValues(null);
            // Built in code, so OnFinishInflate is not called; bind the child views here.
            SetMembersFromXml();
            UpdateViews();
        }

        public ExpandingTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
            SetWidgetValues(attrs);
        }

        public ExpandingTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
            SetWidgetValues(attrs);
        }

        private void Init()
        {
            _Text = "";
            // The default collapsed height is 207 dp in pixels, so it looks the same across screen
            // densities.
            _MaxHeight = Context.DpToPx(207);
            maxExpandedTextViewHeight = 0;
            showingMoreText = false;
        }

        /**
         * Set widgets to the current values of the member variables set by the XML
         */
        private void SetWidgetValues(IAttributeSet attrs)
        {
            // Inflating here, before OnFinishInflate binds mTextView, is why the android:text
            // attribute only fills _Text at this point.
            Inflate(Context, Resource.Layout.expanding_textview, this);

            if (attrs != null)
            {
                TypedArray a = Context.Theme.ObtainStyledAttributes(
                    attrs,
                    Resource.Styleable.ExpandingTextView,
                    0, 0);

                for (int i = 0; i < a.IndexCount; ++i)
                {
                    int attr = a.GetIndex(i);

                    if (attr == Resource.Styleable.ExpandingTextView_android_text)
                        Text = a.GetString(attr);
                }
            }
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            SetMembersFromXml();
            UpdateViews();
        }

        /**
         * Assign the member variables the views from the XML
         */
        private void SetMembersFromXml()
        {
            // note, everything should be inflated to non-null
            mTextView = FindViewById<TextView>(Resource.Id.text);
            mMoreLessView = FindViewById<TextView>(Resource.Id.more_less);
            mMoreLessView.Visibility = Android.Views.ViewStates.Gone;

            mMoreLessView.Click += ToggleText;
            // Truncation is checked after every layout pass, because the full text height is known
            // only once it has been measured.
            AddOnLayoutChangeListener(new LayoutChangeListener(new Action(RetrieveAndUpdateTextHeights)));
        }

        /**
        * Get the max height from the TextView if possible and update the collapsed view's layout with
        * that height. Expanded view will always be set to match_parent.
        */
        private void RetrieveAndUpdateTextHeights()
        {
            // Test if truncation is possible, meaning actual view is greater than the max allowable
            if (!showingMoreText && mTextView.Height > MaxHeight)
            {
                // remainingHeight is whatever is above MaxHeight, so textHeight works out to
                // MaxHeight: with 500 px of text and a 300 px limit, 500 - 200 = 300.
                int remainingHeight = mTextView.Height - MaxHeight;
                // If we've never expanded save off how long the size was
                maxExpandedTextViewHeight = System.Math.Max(mTextView.Height, maxExpandedTextViewHeight);

                // Change the collapsed textview to show more
                int textHeight = System.Math.Max(0, mTextView.Height - remainingHeight);
                mTextView.LayoutParameters.Height = textHeight;
                // The control's own layout params are replaced with LinearLayout ones, so the
                // parent is expected to be a LinearLayout.
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                mMoreLessView.Visibility = Android.Views.ViewStates.Visible;
                mMoreLessView.ScaleY = 1;

                RequestLayout();
            }
        }

        void UpdateViews()
        {
            if (mTextView != null)
            {
                mTextView.Text = _Text;

                RequestLayout();
            }
        }
        public class LayoutChangeListener : Java.Lang.Object, View.IOnLayoutChangeListener
        {
            private System.Action onLayoutChanged;

            public LayoutChangeListener(System.Action onLayoutChanged)
            {
                this.onLayoutChanged = onLayoutChanged;
            }

            public void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                onLayoutChanged();
            }
        }
        /**
        * Hide the more link and animate the TextView to show the whole text
        */
        void ToggleText(object sender, EventArgs e)
        {
            // The flag is set before the animation starts so the layout passes the animation
            // triggers do not truncate the text again.
            showingMoreText = true;
            mMoreLessView.Visibility = ViewStates.Invisible;

            // No animation runs unless a taller height was recorded while collapsed; the link is
            // still hidden either way.
            if (maxExpandedTextViewHeight > mTextView.Height)
            {
                var animator = ValueAnimator.OfInt(mTextView.Height, maxExpandedTextViewHeight);
                animator.AddUpdateListener(new AnimatorListener(this));
                animator.SetDuration(300);
                animator.Start();
            }
        }
        public class AnimatorListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
        {
            public ExpandingTextView TheView;
            public AnimatorListener(ExpandingTextView textview)
            {
                TheView = textview;
            }
            public void OnAnimationUpdate(ValueAnimator animation)
            {
                // Each frame writes the animated height into the text view's params and asks for a
                // layout, running from the collapsed height up to maxExpandedTextViewHeight over
                // 300 ms.
                TheView.mTextView.LayoutParameters.Height = (int)animation.AnimatedValue;
                TheView.RequestLayout();
            }
        }
    }
}
