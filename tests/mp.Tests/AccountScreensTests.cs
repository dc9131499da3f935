/*
 * Drives the account screens through the drawer and the review dialog. Each test starts a main
 * screen with App.Main, opens a screen or dialog, changes views inside AndroidHost.Act, then
 * checks views, the pager position, dialog state, or the last entry in AndroidHost.Exceptions.
 * Several loads end in a recorded exception, and a test shows how far a load got by the method
 * names in that exception's text. Rate serves both review tests and leaves the dialog its star tap
 * led to as AndroidHost.CurrentDialog.
 */
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using mp.Fragments;
using mp.Libs;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class AccountScreensTests
    {
        /// <summary>
        /// Taps the validation item in the drawer and returns the fragment found by its tag; the
        /// test fails here if the item isn't tapped or the tagged fragment is of another type.
        /// </summary>
        static ValidateMobileFragment OpenValidation(MainActivity main)
        {
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_validate_mobile));
            return Assert.IsType<ValidateMobileFragment>(main.SupportFragmentManager.FindFragmentByTag(FragmentTags.ValidateMobileFragmentTag));
        }

        [Fact]
        public void MobileValidationLoadsItsStatusThenSendCodeOnTheFirstPaneGetsToStartValidation()
        {
            var main = App.Main();
            OpenValidation(main);
            // Opening the screen ends its status load in an exception, and its text must name
            // InitModel, which shows the load was started.
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("ValidateMobileFragment.InitModel", e.ToString());
            var pager = main.FindViewById<ViewPager2>(Resource.Id.viewpager0001);
            // Three panes with swiping off, so only the fragment's own calls can change the pane.
            Assert.Equal(3, pager.Adapter.ItemCount);
            Assert.False(pager.UserInputEnabled);

            // Typing a number and tapping Next on the first pane must go through bNext_Click into
            // StartValidation, as the dumped screen text shows, while the pager stays on pane 0.
            AndroidHost.Act(() =>
            {
                main.FindViewById<EditText>(Resource.Id.edtPhone).Text = "99123456";
                main.FindViewById<Button>(Resource.Id.bNext).PerformClick();
            });
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("BaseValidateMobileFragment.StartValidation", screen);
            Assert.Contains("ValidateMobileStep1Fragment.bNext_Click", screen);
            Assert.Equal(0, pager.CurrentItem);
        }

        [Fact]
        public void ValidationPanesStartFromTheStatusAndMoveForwardOneAtATimeToTheLast()
        {
            var main = App.Main();
            var validation = OpenValidation(main);
            var pager = main.FindViewById<ViewPager2>(Resource.Id.viewpager0001);
            // With the status ValidationStarted, InitUI puts the pager on pane 1; each NextStep
            // moves one pane, and at pane 2, the last, a further call leaves both the pager and
            // Model.CurrentPage at 2.
            AndroidHost.Act(() =>
            {
                validation.Model.Status.Status = EMobileValidationStatus.ValidationStarted;
                validation.InitUI();
            });
            Assert.Equal(1, pager.CurrentItem);
            AndroidHost.Act(() => validation.NextStep());
            Assert.Equal(2, pager.CurrentItem);
            AndroidHost.Act(() => validation.NextStep());
            Assert.Equal(2, pager.CurrentItem);
            Assert.Equal(2, validation.Model.CurrentPage);

            // Not required yet: the last pane says so, and its Continue goes on to verify.
            AndroidHost.Act(() =>
            {
                validation.Model.Status.Status = EMobileValidationStatus.ValidationNotRequired;
                validation.InitUI();
                ((ValidateMobileStep3Fragment)validation.ChildFragmentManager.FindFragmentByTag("f2")).InitUI();
            });
            // The pager stays on pane 2 while the last pane's label shows the not-verified text,
            // and tapping Continue takes the pager back to pane 0.
            Assert.Equal(2, pager.CurrentItem);
            Assert.Equal("Your number has not been verified yet", main.FindViewById<TextView>(Resource.Id.tv_validation_status).Text);
            AndroidHost.Act(() => main.FindViewById<Button>(Resource.Id.btn_continue).PerformClick());
            Assert.Equal(0, pager.CurrentItem);
        }

        [Fact]
        public void TheAccountStatementOpensFromTheDrawerAndItsLoadGetsToTheUsersToken()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_current_activity));
            Assert.IsType<MyAccountFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.NotNull(main.FindViewById(Resource.Id.rvAccount));
            // The statement's load ends in an exception whose text shows
            // UpdateTransactionDataAndUI reaching AuthorizationProvider.Get.
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("MyAccountFragment.UpdateTransactionDataAndUI", e.ToString());
            Assert.Contains("AuthorizationProvider.Get", e.ToString());
        }

        [Fact]
        public void MyOrdersOpenFromTheDrawerAndTheirLoadGetsToTheUsersToken()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_my_orders));
            Assert.IsType<MyOrdersFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The orders load ends in an exception whose text names both LoadMoreOrders and
            // OnTokenAcquired.
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("MyOrdersFragment.LoadMoreOrders", e.ToString());
            Assert.Contains("MyOrdersFragment.OnTokenAcquired", e.ToString());
        }

        [Fact]
        public void FeedbackChecksNamePhoneAndEmailBeforeItSends()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_feedback));
            var message = main.FindViewById<TextView>(Resource.Id.textViewFeedbackValidMsg);
            var send = main.FindViewById<Button>(Resource.Id.buttonSend);
            // Counted first so the test can show that the incomplete send records no exception.
            int before = AndroidHost.Exceptions.Count;
            AndroidHost.Act(() =>
            {
                main.FindViewById<TextView>(Resource.Id.editTextName).Text = "Ann";
                send.PerformClick();
            });
            // With only a name entered, the message lists the two missing fields, phone then
            // email, one per line.
            Assert.Equal(ViewStates.Visible, message.Visibility);
            Assert.Equal("Please enter your phone number.\nPlease enter your email address.", message.Text);
            Assert.Equal(before, AndroidHost.Exceptions.Count);

            AndroidHost.Act(() =>
            {
                main.FindViewById<TextView>(Resource.Id.editTextPhone).Text = "99123456";
                main.FindViewById<TextView>(Resource.Id.editTextEmail).Text = "ann@example.com";
                send.PerformClick();
            });
            // With all three fields filled, the message is hidden and the send reaches
            // ApiClient2.SubmitFeedback, which the last recorded exception names.
            Assert.Equal(ViewStates.Gone, message.Visibility);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("ApiClient2.SubmitFeedback", e.ToString());
        }

        /// <summary>
        /// Shows a new ReviewDialog and taps the given star; the dialog on screen after the tap is
        /// the one that star led to, and callers read it as AndroidHost.CurrentDialog.
        /// </summary>
        static ReviewDialog Rate(MainActivity main, int star)
        {
            var review = new ReviewDialog(main);
            AndroidHost.Act(() => review.ShowDialog());
            AndroidHost.Act(() => AndroidHost.CurrentDialog.FindViewById(star).PerformClick());
            return review;
        }

        [Fact]
        public void OnTheStoreBillboardNoAndTheXSaveTheTopRatingWithoutOpeningTheStore()
        {
            // Each button gets its own main screen and rating, so the two passes share no dialog.
            foreach (int button in new[] { Resource.Id.billboardNo, Resource.Id.billboardCancelX })
            {
                var main = App.Main();
                var review = Rate(main, Resource.Id.starRight);
                var billboard = AndroidHost.CurrentDialog;
                AndroidHost.Act(() => billboard.FindViewById(button).PerformClick());
                // The right-hand star scores High; No and the X each close the billboard, keep
                // High, leave WillReview false and start no outside intent, so the store is not
                // opened.
                Assert.False(billboard.IsShowing);
                Assert.Equal(ReviewDialog.ReviewScore.High, review.Score);
                Assert.False(review.WillReview);
                Assert.Empty(AndroidHost.OutsideIntents);
            }
        }

        [Fact]
        public void ALowerRatingAsksForFeedbackSendThanksAndOkCloses()
        {
            var main = App.Main();
            var review = Rate(main, Resource.Id.starMid);
            var prompt = AndroidHost.CurrentDialog;
            AndroidHost.Act(() =>
            {
                prompt.FindViewById<EditText>(Resource.Id.feedbackInput).Text = "Slow search";
                prompt.FindViewById(Resource.Id.feedbackSend).PerformClick();
            });
            // The middle star scores Medium and brings up the feedback prompt; Send keeps the
            // typed text as Feedback and swaps the feedback panel for the thanks panel in the same
            // dialog, whose OK then closes it with no outside intent.
            Assert.Equal(ReviewDialog.ReviewScore.Medium, review.Score);
            Assert.Equal("Slow search", review.Feedback);
            Assert.Equal(ViewStates.Gone, prompt.FindViewById(Resource.Id.feedbackPrompt).Visibility);
            Assert.Equal(ViewStates.Visible, prompt.FindViewById(Resource.Id.thanksPrompt).Visibility);
            AndroidHost.Act(() => prompt.FindViewById(Resource.Id.thanksOK).PerformClick());
            Assert.False(prompt.IsShowing);
            Assert.Empty(AndroidHost.OutsideIntents);
        }
    }
}
