/*
 * Runs a multi-step in-app rating flow and sends the result to the server. ShowDialog resets
 * Score, Feedback and WillReview, then shows a three-star prompt. Tapping a star records the
 * score, dismisses that dialog and opens either a review billboard for the top star or a feedback
 * form for the others. Each step builds a fresh AlertDialog into the shared _alertDialog field, so
 * handlers act on the step now showing. SaveReview packages the public fields with version and
 * device data and submits them through a client resolved from the Autofac container.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Autofac;
using RalmeMex;

namespace mp.Libs
{
    public class ReviewDialog
    {
        /// <summary>
        /// The numeric value is sent as the rating. The right star, High, submits 3, and None, the
        /// value right after a reset, submits 0.
        /// </summary>
        public enum ReviewScore
        {
            None = 0,
            Low = 1,
            Medium = 2,
            High = 3
        };

        /// <summary>
        /// These three fields form the review result. SaveReview reads them, and each ShowDialog
        /// resets them.
        /// </summary>
        public ReviewScore Score;
        public string Feedback;
        public bool WillReview;

        /// <summary>
        /// Holds whichever step's dialog is showing. Each Show*Prompt overwrites it, so every
        /// Dismiss call closes the latest step.
        /// </summary>
        private AlertDialog _alertDialog;
        private Context _parentContext;
        private ImageView _starLeft;
        private ImageView _starMid;
        private ImageView _starRight;
        private EditText _feedback;

        private View _feedbackPrompt;
        private View _thanksPrompt;
        private Button _feedbackSendButton;
        private Button _feedbackLaterButton;
        private Button _billPromptNo;
        private Button _thanksPromptOk;


        public ReviewDialog(Context context)
        {
            _parentContext = context;
            return;
        }

        /// <summary>
        /// Returns false only when the star prompt cannot be shown because the window token is
        /// gone. The result of later steps never reaches the caller.
        /// </summary>
        public bool ShowDialog()
        {
            Score = ReviewScore.None;
            Feedback = "";
            WillReview = false;

            return(ShowStarsPrompt());
        }

        //
        // start off with a request for a star rating
        //

        private bool ShowStarsPrompt()
        {
            LayoutInflater layoutInflater = LayoutInflater.FromContext(_parentContext);
            View view = layoutInflater.Inflate(Resource.Layout.star_rating_layout, null);
            if (view != null)
            {
                // The click handlers below map the left star to Low, the middle star to Medium and
                // the right star to High.
                _starLeft = view.FindViewById<ImageView>(Resource.Id.starLeft);
                _starMid = view.FindViewById<ImageView>(Resource.Id.starMid);
                _starRight = view.FindViewById<ImageView>(Resource.Id.starRight);

                _starLeft.Click += _starLeft_Clicked;
                _starMid.Click += _starMid_Clicked;
                _starRight.Click += _starRight_Clicked;

                AlertDialog.Builder builder = new AlertDialog.Builder(_parentContext);
                builder.SetView(view);
                _alertDialog = builder.Create();

                // fail gracefully in case the activity window is no longer valid
                try
                {
                    // Non-cancelable, so only a star tap moves the flow on.
                    _alertDialog.SetCancelable(false);
                    _alertDialog.Show(); 
                }
                catch (Android.Views.WindowManagerBadTokenException ex)
                {
                    return (false);
                }
            }
            return (true);
        }

        //
        // if reviewer gives a high score, we show them this "please review our app" prompt
        //

        private bool ShowBillboardPrompt()
        {
            LayoutInflater layoutInflater = LayoutInflater.FromContext(_parentContext);
            View view = layoutInflater.Inflate(Resource.Layout.billboard_layout, null);
            if (view != null)
            {
                // No, Later and the X all end in the same handler. It closes the billboard and
                // saves the rating with WillReview still false.
                _billPromptNo = view.FindViewById<Button>(Resource.Id.billboardNo);
                _billPromptNo.Click += _billPromptNo_Clicked;
                
                // Later is looked up as a plain View, so any view type in the layout can carry the
                // click.
                View billboardLater = view.FindViewById(Resource.Id.billboardLater);
                billboardLater.Click += _billPromptLater_Clicked;

                ImageView billboardX = view.FindViewById<ImageView>(Resource.Id.billboardCancelX);
                billboardX.Click += _billPromptCancelX_Clicked;

                AlertDialog.Builder builder = new AlertDialog.Builder(_parentContext);
                builder.SetView(view);
                _alertDialog = builder.Create();

                // fail gracefully in case the activity window is no longer valid
                try
                {
                    _alertDialog.SetCancelable(false);
                    _alertDialog.Show(); 
                }
                catch (Android.Views.WindowManagerBadTokenException ex)
                {
                    return (false);
                }
            }
            return (true);
        }

        //
        // if the reviewer does not give a high score, we ask for feedback
        //

        private bool ShowFeedbackPrompt()
        {
            LayoutInflater layoutInflater = LayoutInflater.FromContext(_parentContext);
            View view = layoutInflater.Inflate(Resource.Layout.review_input_layout, null);
            if (view != null)
            {
                _feedback = view.FindViewById<EditText>(Resource.Id.feedbackInput);
                _feedbackPrompt = view.FindViewById(Resource.Id.feedbackPrompt);
                _thanksPrompt = view.FindViewById(Resource.Id.thanksPrompt);
                _thanksPromptOk = view.FindViewById<Button>(Resource.Id.thanksOK);
                _thanksPromptOk.Click += _thanksPromptOk_Clicked;
                _feedbackSendButton = view.FindViewById<Button>(Resource.Id.feedbackSend);
                _feedbackSendButton.Click += _feedbackSend_Clicked;
                _feedbackLaterButton = view.FindViewById<Button>(Resource.Id.feedbackLater);
                _feedbackLaterButton.Click += _feedbackLater_Clicked;
                AlertDialog.Builder builder = new AlertDialog.Builder(_parentContext);
                builder.SetView(view);
                _alertDialog = builder.Create();

                // fail gracefully in case the activity window is no longer valid
                try
                {
                    _alertDialog.SetCancelable(false);
                    _alertDialog.Show();
                    // AdjustResize shrinks the dialog window when the keyboard opens, so the
                    // feedback field and buttons stay reachable.
                    _alertDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
                }
                catch (Android.Views.WindowManagerBadTokenException ex)
                {
                    return (false);
                }

            }
            return (true);
        }

        //
        // handle the prompt replies for rating, feedback and review
        //

        private void _feedbackPromptYes_Clicked()
        {
            // Send swaps the form for the thanks view inside the same dialog instead of closing
            // it. The dialog stays open until OK on the thanks view.
            _feedbackPrompt.Visibility = ViewStates.Gone;
            _thanksPrompt.Visibility = ViewStates.Visible;
            // The text is captured before SaveReview runs, so the submitted request carries it.
            Feedback = _feedback.Text;

            _feedback.Enabled = false;
            _feedback.Enabled = true;  // don't ask

            // SaveReview is started without awaiting, so this handler returns while the upload
            // runs.
            SaveReview();
            return;
        }

        private void _feedbackPromptNo_Clicked()
        {
            _alertDialog.Dismiss();
            SaveReview();
            return;
        }

        /// <summary>
        /// Closes the current dialog without saving, so neither the score nor any feedback is sent.
        /// </summary>
        private void _feedbackPromptLater_Clicked()
        {
            _alertDialog.Dismiss();
        }

        /// <summary>
        /// Sets WillReview before saving, so the submitted rating records that the user went to the
        /// store listing.
        /// </summary>
        private void _billboardPromptYes_Clicked()
        {
            WillReview = true;
            _alertDialog.Dismiss();
            ForwardToGooglePlayReview();
            SaveReview();
            return;
        }

        private void _billboardPromptNo_Clicked()
        {
            _alertDialog.Dismiss();
            SaveReview();
            return;
        }

        /// <summary>
        /// Shared by the three star handlers, which set Score before calling it. That order matters
        /// because the branch below reads Score.
        /// </summary>
        private void  _starPrompt_Clicked(Context context, ImageView star)
        {
            ClearAllStars(context);
            SelectStar(context, star, true);

            _alertDialog.Dismiss();
            // Only High leads to the billboard. A Low tap, which submits 1, or a Medium tap, which
            // submits 2, goes to the feedback form.
            if (Score == ReviewScore.High)
                ShowBillboardPrompt();
            else
                ShowFeedbackPrompt();
            return;
        }

        private void ClearAllStars(Context context)
        {
            SelectStar(context, _starLeft, false);
            SelectStar(context, _starMid, false);
            SelectStar(context, _starRight, false);
        }

        /// <summary>
        /// A selected star gets the mp_blue color resource as its background tint. An unselected
        /// star gets opaque white, with alpha, red, green and blue all at 255.
        /// </summary>
        private void SelectStar(Context context, ImageView star, bool selected)
        {
            if (selected == true)
                star.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.mp_blue)));
            else
                star.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Color.Argb(255,255,255,255));
        }

        //
        // forward to developer-friendly app-store review prompt
        //

        public void ForwardToGooglePlayReview()
        {
            Helpers.ForwardToPlayStore(_parentContext);
        }

        //
        // save the review to the server, if posible
        //

        private async Task SaveReview()
        {
            // The version name and code go into the request as AppVersion and AppVersionInt.
            string versionName;
            int versionCode;
            Helpers.GetVersionInfo(_parentContext, out versionName, out versionCode);

            string deviceId = "";

            // GetDeviceId runs on a thread-pool thread. Its result is written to the captured
            // local before the request is built.
            await Task.Run(() =>
            {
                deviceId = Helpers.GetDeviceId();
            });

            // The using block spans the await, so the lifetime scope is disposed only after the
            // submit completes.
            using (ILifetimeScope scope = BootStrap.Container().BeginLifetimeScope())
            {
                IApiClient apiClient = scope.Resolve<IApiClient>();
                // Runs after the dialog has been dismissed, so it finishes after the UI moves on.
                ApiClient2 client = apiClient.FetchById(0, null, default(CancellationToken));
                // Score is cast to its number here, so a Medium rating is sent as 2 alongside the
                // captured feedback text and the WillReview flag.
                System.Net.HttpStatusCode code = await client.SubmitAppRating(new RalmeMex.AppRatingRequest()
                {
                    UserID = LocalCache.GetUserId(),
                    Rating = (int)Score,
                    Feedback = Feedback,
                    WillReview = WillReview,
                    AppVersion = versionName,
                    AppVersionInt = versionCode,
                    DeviceID = deviceId,
                    DeviceType = ContextHelper.GetDeviceType(_parentContext),
                    Platform = RalmeMex.PlatformType.Android,
                });
            }
        }

        //
        // handle events
        //

        private void _starLeft_Clicked(object sender, EventArgs e)
        {
            Score = ReviewScore.Low;
            _starPrompt_Clicked(_parentContext, _starLeft);
        }

        private void _starMid_Clicked(object sender, EventArgs e)
        {
            Score = ReviewScore.Medium;
            _starPrompt_Clicked(_parentContext, _starMid);
        }

        private void _starRight_Clicked(object sender, EventArgs e)
        {
            Score = ReviewScore.High;
            _starPrompt_Clicked(_parentContext, _starRight);
        }

        /// <summary>
        /// No saves the rating without a review.
        /// </summary>
        private void _billPromptNo_Clicked(object sender, EventArgs e)
        {
            _billboardPromptNo_Clicked();
        }

        /// <summary>
        /// Later closes the billboard exactly as No does.
        /// </summary>
        private void _billPromptLater_Clicked(object sender, EventArgs e)
        {
            _billboardPromptNo_Clicked();
        }

        /// <summary>
        /// The close X also saves the rating without a review.
        /// </summary>
        private void _billPromptCancelX_Clicked(object sender, EventArgs e)
        {
            _billboardPromptNo_Clicked();
        }

        private void _feedbackSend_Clicked(object sender, EventArgs e)
        {
            _feedbackPromptYes_Clicked();
        }

        /// <summary>
        /// OK on the thanks view closes; Send has saved already.
        /// </summary>
        private void _thanksPromptOk_Clicked(object sender, EventArgs e)
        {
            _feedbackPromptLater_Clicked();
        }

        /// <summary>
        /// Later shares the thanks-OK path. It closes the form and saves nothing.
        /// </summary>
        private void _feedbackLater_Clicked(object sender, EventArgs e)
        {
            _feedbackPromptLater_Clicked();
        }
    }
}
