/*
 * Checks the app's dialogs and the message screen shown in frame_container, plus two ImageLib
 * helpers in LibRulesTests. The dialog tests subscribe to a dialog's events and open it inside
 * AndroidHost.Act. They click through the host's current dialog by the platform's standard button
 * ids, then compare the event arguments collected and whether any dialog is still showing. The
 * SimpleMessageFragment tests set a view model before committing the fragment, then read the views
 * it produced and the screen dump after each button press.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using mp.Core.ViewModels;
using mp.Fragments;
using mp.Libs;
using RalmeMex;
using Xunit;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace mp.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Button1 and Button2 are the platform's ids for a dialog's positive and negative buttons.
        /// </summary>
        const int Ok = Android.Resource.Id.Button1, Cancel = Android.Resource.Id.Button2;

        /// <summary>
        /// Casts whatever dialog the host currently shows, so it is null once every dialog has
        /// closed.
        /// </summary>
        static AlertDialog Shown => (AlertDialog)AndroidHost.CurrentDialog;

        static void Click(View view) => AndroidHost.Act(() => view.PerformClick());

        [Fact]
        public void RadiosDialogOkGivesTheCheckedRadioOrNoneAndCancelTellsCancelled()
        {
            var activity = App.Main();
            var radios = new RadiosDialog(activity);
            var chosen = new List<RadiosDialogEventArgs>();
            int cancelled = 0;
            radios.OnOK += (s, e) => chosen.Add(e);
            radios.OnCancelled += (s, e) => cancelled++;

            // A preselected index of -1 leaves no radio checked, so OK must report (-1, null).
            AndroidHost.Act(() => radios.RequestRadios("Sort", new[] { "Newest", "Cheapest" }, -1));
            Click(Shown.FindViewById(Ok));
            AndroidHost.Act(() => radios.RequestRadios("Sort", new[] { "Newest", "Cheapest" }, 0));
            var list = Shown.ListView;
            // With radio 0 preselected, clicking item 1 must move the choice, so OK reports (1,
            // "Cheapest").
            AndroidHost.Act(() => list.PerformItemClick(list.GetChildAt(1), 1, 1));
            Click(Shown.FindViewById(Ok));
            Assert.Equal(new[] { (-1, (string)null), (1, "Cheapest") }, chosen.Select(e => (e.SelectedIndex, e.SelectedItem)));
            // OK must close the dialog.
            Assert.Null(AndroidHost.CurrentDialog);

            AndroidHost.Act(() => radios.RequestRadios("Sort", new[] { "Newest" }, 0));
            Click(Shown.FindViewById(Cancel));
            // Cancel raises OnCancelled once and adds nothing to the choices, which stay at 2.
            Assert.Equal((1, 2), (cancelled, chosen.Count));
            Assert.Null(AndroidHost.CurrentDialog);
        }

        [Fact]
        public void StringDialogOkAndEnterSubmitOnceEachAndKeepTheDialogForTheCaller()
        {
            var activity = App.Main();
            var dialog = new StringDialog(activity);
            var texts = new List<string>();
            // The handler sets an error on the sender, and the dialog is expected to stay open to
            // show it.
            dialog.OnOK += (s, e) => { texts.Add(e.Text); s.SetError("Too short"); };
            AndroidHost.Act(() => dialog.RequestString("Name", "Your name", "Al"));
            var field = Shown.FindViewById<EditText>(Resource.Id.txtValue);

            AndroidHost.Act(() => field.Text = "Bob");
            Click(Shown.FindViewById(Ok));
            AndroidHost.Act(() =>
            {
                // An Enter key-down and key-up pair must submit once. Together with the OK click,
                // that gives two "Bob" entries, not three.
                field.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Enter));
                field.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Enter));
            });
            Assert.Equal(new[] { "Bob", "Bob" }, texts);
            // The error set by the handler must be visible in the still-open dialog.
            Assert.Equal("Too short", Shown.FindViewById<TextView>(Resource.Id.txtError).Text);

            // Neither OK nor Enter closes this dialog, so the caller has to dismiss it.
            AndroidHost.Act(dialog.Dismiss);
            Assert.Null(AndroidHost.CurrentDialog);
        }

        [Fact]
        public void StringDialogCancelTellsCancelledAndCloses()
        {
            var activity = App.Main();
            var dialog = new StringDialog(activity);
            int cancelled = 0;
            dialog.OnCancelled += (s, e) => cancelled++;
            // Cancel must work with an empty starting value too, raising OnCancelled once and
            // closing.
            AndroidHost.Act(() => dialog.RequestString("Name", "Your name", ""));
            Click(Shown.FindViewById(Cancel));
            Assert.Equal(1, cancelled);
            Assert.Null(AndroidHost.CurrentDialog);
        }

        [Fact]
        public void SelectUserDialogEnablesOkOnceAUserIsPickedAndHandsOnThatUser()
        {
            var activity = App.Main();
            int ok = 0, cancelled = 0;
            // The OK and cancel callbacks are given to the constructor rather than attached as
            // events.
            var select = new SelectUserDialog(activity, (s, e) => ok++, (s, e) => cancelled++);
            var users = new List<SelectUserInfo>
            {
                new SelectUserInfo { Username = "ann", DisplayName = "Ann" },
                new SelectUserInfo { Username = "bob", DisplayName = "Bob", Comment = "Bob Ltd" },
            };
            AndroidHost.Act(() => select.ShowPopup("Contact", users, new List<int>()));
            var list = Shown.FindViewById<ListView>(Resource.Id.selector_list);
            // A user's Comment is shown as the caption of that user's row.
            Assert.Equal("Bob Ltd", list.GetChildAt(1).FindViewById<TextView>(Resource.Id.caption).Text);
            // The positive button must stay disabled until a row is clicked.
            Assert.False(Shown.GetButton((int)Android.Content.DialogButtonType.Positive).Enabled);

            Click(list.GetChildAt(1));
            Assert.True(Shown.GetButton((int)Android.Content.DialogButtonType.Positive).Enabled);
            // Only the clicked row shows its check mark. The other row's mark is Invisible, not
            // Gone.
            Assert.Equal(ViewStates.Visible, list.GetChildAt(1).FindViewById(Resource.Id.checked_mark).Visibility);
            Assert.Equal(ViewStates.Invisible, list.GetChildAt(0).FindViewById(Resource.Id.checked_mark).Visibility);
            Click(Shown.FindViewById(Ok));
            // OK hands on the picked user's Username, not the display name, and calls the OK
            // callback once.
            Assert.Equal(("bob", 1), (select.SelectedUsername, ok));

            AndroidHost.Act(() => select.ShowPopup("Contact", users, new List<int>()));
            Click(Shown.FindViewById(Cancel));
            // Reopening and cancelling must reset SelectedUsername to an empty string.
            Assert.Equal(("", 1), (select.SelectedUsername, cancelled));
        }

        [Fact]
        public void SelectUserInfoTakesTheContactsUserAndPhones()
        {
            var contact = new ContactDetails { User = new UserPublicProfile { UserId = 4, Username = "ann" }, Telephones = new[] { "111", "222" } };
            var info = SelectUserInfo.UserAndTelephone(contact, "");
            // With an empty display name, the Username is used instead. The phone numbers are
            // joined with a single space.
            Assert.Equal((4L, "ann", "ann", "111 222"), (info.UserId, info.Username, info.DisplayName, info.Comment));
            Assert.Equal("Ann B", SelectUserInfo.UserAndTelephone(contact, "Ann B").DisplayName);
        }

        [Fact]
        public void SimpleMessageScreenShowsItsViewModelAndItsButtonsTellWhichWasPressed()
        {
            var activity = App.Main();
            // The view model is set before the fragment is committed, so its views are filled from
            // it when created.
            var screen = new SimpleMessageFragment
            {
                ViewModel = new SimpleMessageViewModel { ViewTitle = "Posted", Comment = "Your listing is live", HasPrimaryButton = true, PrimaryButtonText = "Back", HasSecondaryButton = true, SecondaryButtonText = "View", Icon = SimpleMessageIconType.Tick }
            };
            var pressed = new List<string>();
            screen.ButtonClick += (s, e) => pressed.Add(e.Button);
            // The fragment goes on the back stack, and the dump check below shows the primary
            // button removes it from the screen.
            AndroidHost.Act(() => activity.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frame_container, screen).AddToBackStack(null).Commit());
            var view = screen.View;
            Assert.Equal("Posted", view.FindViewById<TextView>(Resource.Id.tvMessages).Text);
            Assert.Equal("Your listing is live", view.FindViewById<TextView>(Resource.Id.tvDescription).Text);
            Assert.Equal(ViewStates.Visible, view.FindViewById(Resource.Id.imvsuccessicon).Visibility);
            Assert.Equal(ViewStates.Gone, view.FindViewById(Resource.Id.imvWarningIcon).Visibility);
            Assert.Equal(ViewStates.Gone, view.FindViewById(Resource.Id.imvErrorIcon).Visibility);

            // The alternative button reports "View" and the screen stays, while the primary button
            // reports "Back" and the screen leaves. Each event carries the text of the button that
            // was pressed.
            Click(view.FindViewById(Resource.Id.btnAlternative));
            Assert.Contains("SimpleMessageFragment", AndroidHost.DumpScreen());
            Click(view.FindViewById(Resource.Id.btnprimaryActtion));
            Assert.Equal(new[] { "View", "Back" }, pressed);
            Assert.DoesNotContain("SimpleMessageFragment", AndroidHost.DumpScreen());
        }

        [Fact]
        public void SimpleMessageScreenHidesTheButtonsItsViewModelLeavesOut()
        {
            var activity = App.Main();
            // With only a primary button set, the alternative one must be Gone, and a Cross icon
            // shows the error icon.
            var screen = new SimpleMessageFragment { ViewModel = new SimpleMessageViewModel { HasPrimaryButton = true, PrimaryButtonText = "OK", Icon = SimpleMessageIconType.Cross } };
            AndroidHost.Act(() => activity.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frame_container, screen).Commit());
            Assert.Equal(ViewStates.Visible, screen.View.FindViewById(Resource.Id.btnprimaryActtion).Visibility);
            Assert.Equal(ViewStates.Gone, screen.View.FindViewById(Resource.Id.btnAlternative).Visibility);
            Assert.Equal(ViewStates.Visible, screen.View.FindViewById(Resource.Id.imvErrorIcon).Visibility);
        }
    }

    public class LibRulesTests
    {
        class Cells : RecyclerView.Adapter
        {
            public override int ItemCount => 6;
            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => new Cell(new View(parent.Context));
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) { }
            class Cell : RecyclerView.ViewHolder { public Cell(View v) : base(v) { } }
        }

        [Fact]
        public void ResizeFitsTheBoxKeepingTheAspectWhenAskedAndRotateTurnsTheImage()
        {
            var image = Bitmap.CreateBitmap(400, 200, Bitmap.Config.Argb8888);
            // A 400x200 image fitted into 100x100 keeps its aspect ratio: scale 0.25 gives 100x50.
            // Without the aspect flag it is stretched to 100x100.
            var fitted = ImageLib.Resize(image, 100, 100, true);
            var stretched = ImageLib.Resize(image, 100, 100, false);
            // A 90-degree turn swaps the sides, 400x200 becoming 200x400.
            var turned = ImageLib.Rotate(image, 90);
            Assert.Equal((100, 50, 100, 100), (fitted.Width, fitted.Height, stretched.Width, stretched.Height));
            Assert.Equal((200, 400), (turned.Width, turned.Height));
        }

        [Fact]
        public void ExifOrientationOfAFileThatCannotBeReadIsZero()
        {
            // A path that cannot be read yields orientation 0 instead of an exception.
            Assert.Equal(0, ImageLib.GetExifOrientation("/no/such/photo.jpg"));
        }
    }
}
