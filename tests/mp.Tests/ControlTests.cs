/*
 * Inflates each custom control from a one-element layout string and checks how its custom
 * attributes reach its child views. It then drives clicks and setters to check each control's
 * state and events. Inflate writes the control's full type name as the tag and declares both the
 * android and app prefixes so attributes resolve. App.Start runs first so the host is ready before
 * a Context is created.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using mp.Controls;
using mp.Listeners;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Both prefixes must be declared, or the android: and app: attributes in the test strings
        /// would not parse.
        /// </summary>
        const string Ns = "xmlns:android=\"http://schemas.android.com/apk/res/android\" xmlns:app=\"http://schemas.android.com/apk/res-auto\"";

        // The control as a layout holding it inflates it: built with the element's attributes, then finished.
        static T Inflate<T>(string attributes = "") where T : View
        {
            App.Start();
            // For example, Inflate<ToggleControl>("app:tgc_checked=\"true\"") yields a single
            // self-closing element named by ToggleControl's full type name, carrying the
            // namespaces and that one attribute.
            var xml = $"<{typeof(T).FullName} {Ns} {attributes} />";
            // With a null root, the inflated control itself is returned as the top view.
            return (T)LayoutInflater.From(new Context()).Inflate(XmlReader.Create(new StringReader(xml)), null);
        }

        /// <summary>
        /// Throws if no TextView with that id is found inside the control.
        /// </summary>
        static string Text(View control, int id) => control.FindViewById<TextView>(id).Text;

        [Fact]
        public void TitleAndToggleControlsShowTheirAttributes()
        {
            var sub = Inflate<SubTextControl>("app:sct_title=\"Details\" app:sct_subtitle=\"Next\" app:sct_padding_hor=\"4dp\" app:sct_padding_vert=\"2dp\"");
            var host = sub.FindViewById<LinearLayout>(Resource.Id.llSubTextHost);
            Assert.Equal(("Details", "Next"), (Text(sub, Resource.Id.txtTitle), Text(sub, Resource.Id.txtSubTitle)));
            // The expectations map 4dp and 2dp to 4 and 2, so the host's dp-to-pixel scale is 1.
            // Left padding stands for the horizontal attribute and bottom padding for the vertical
            // one.
            Assert.Equal((4, 2), (host.PaddingLeft, host.PaddingBottom));
            var toggle = Inflate<ToggleControl>("app:tgc_title=\"Notify me\" app:tgc_checked=\"true\"");
            Assert.Equal("Notify me", Text(toggle, Resource.Id.txtToggleTitle));
            Assert.True(toggle.FindViewById<Switch>(Resource.Id.switch_toggle).Checked);
        }

        [Fact]
        public void IconTextAndPasswordControlsShowTheirAttributes()
        {
            var icon = Inflate<IconButtonControl>("app:imageText=\"Cars\" app:imageSource=\"@drawable/check_true\"");
            Assert.Equal("Cars", Text(icon, Resource.Id.text));
            // A resolved imageSource must leave the button with an icon.
            Assert.NotNull(icon.Icon);
            var spec = Inflate<ItemSpecControl>("app:imageText=\"3 beds\" app:imageSource=\"@drawable/check_true\" app:imageSize=\"24dp\" app:imagePadding=\"5dp\"");
            var image = spec.FindViewById<ImageView>(Resource.Id.image);
            // imageSize sets the image's layout width, while imagePadding ends up as the control's
            // own top padding.
            Assert.Equal(("3 beds", ViewStates.Visible, 24, 5), (Text(spec, Resource.Id.text), image.Visibility, image.LayoutParameters.Width, spec.PaddingTop));
            Assert.Equal("Password", Inflate<PasswordEditText>("app:hint=\"Password\"").FindViewById<EditText>(Resource.Id.editText).Hint);
            Assert.Equal("Long text", Text(Inflate<ExpandingTextView>("android:text=\"Long text\""), Resource.Id.text));
        }

        [Fact]
        public void ItemSpecHidesItsIconWithoutText()
        {
            // With a source but no imageText, the icon must stay hidden.
            var spec = Inflate<ItemSpecControl>("app:imageSource=\"@drawable/check_true\"");
            Assert.Equal(ViewStates.Gone, spec.FindViewById<ImageView>(Resource.Id.image).Visibility);
        }

        [Fact]
        public void ToggleRowClickFlipsTheSwitchAndEveryClickTellsToggled()
        {
            var toggle = Inflate<ToggleControl>();
            var toggleSwitch = toggle.FindViewById<Switch>(Resource.Id.switch_toggle);
            int told = 0;
            toggle.Toggled += (s, e) => told++;
            // A click on the whole row must flip both the control and its inner switch.
            toggle.FindViewById<LinearLayout>(Resource.Id.llToggleHost).PerformClick();
            Assert.True(toggle.Checked && toggleSwitch.Checked);
            toggleSwitch.PerformClick();
            Assert.False(toggle.Checked);
            toggle.Checked = true;
            // told ends at 2: the row click and the switch click each raise Toggled, but setting
            // Checked in code does not.
            Assert.Equal((true, 2), (toggleSwitch.Checked, told));
        }

        [Fact]
        public void IconButtonClickSelectsItAndShowsTheSelectedColour()
        {
            var icon = Inflate<IconButtonControl>();
            bool clicked = false;
            icon.ButtonClick += (s, e) => clicked = true;
            // The background colour is compared as an ARGB int. unchecked is needed because these
            // values are above int.MaxValue.
            Assert.Equal(unchecked((int)0xFFFFFFFF), ((ColorDrawable)icon.Background).Color.ToArgb());
            icon.PerformClick();
            Assert.True(clicked && icon.Selected);
            // After a click the button must be selected, raise ButtonClick and switch to the
            // second colour.
            Assert.Equal(unchecked((int)0xFFB3E5FC), ((ColorDrawable)icon.Background).Color.ToArgb());
        }

        [Fact]
        public void PasswordEyeButtonsSwapAndUnmaskOrMask()
        {
            var password = Inflate<PasswordEditText>();
            var view = password.FindViewById<ImageView>(Resource.Id.viewPassword);
            var hide = password.FindViewById<ImageView>(Resource.Id.hidePassword);
            var edit = password.FindViewById<EditText>(Resource.Id.editText);
            // Showing the password swaps which eye icon is visible and switches to a
            // transformation that reveals the text. The hide icon reverses both.
            view.PerformClick();
            Assert.Equal((ViewStates.Gone, ViewStates.Visible), (view.Visibility, hide.Visibility));
            Assert.IsType<HideReturnsTransformationMethod>(edit.TransformationMethod);
            hide.PerformClick();
            Assert.Equal((ViewStates.Visible, ViewStates.Gone), (view.Visibility, hide.Visibility));
            Assert.IsType<PasswordTransformationMethod>(edit.TransformationMethod);
        }

        [Fact]
        public void ExpandingTextMoreLinkHidesOnTap()
        {
            var more = Inflate<ExpandingTextView>("android:text=\"Long text\"").FindViewById<TextView>(Resource.Id.more_less);
            // For this short text the more link starts out Gone. A tap turns it Invisible, not
            // Gone.
            Assert.Equal(ViewStates.Gone, more.Visibility);
            more.PerformClick();
            Assert.Equal(ViewStates.Invisible, more.Visibility);
        }

        [Fact]
        public void SubTextShowsErrorsAndCheckOrLockClearsThem()
        {
            var sub = Inflate<SubTextControl>();
            var error = sub.FindViewById<TextView>(Resource.Id.txtError);
            // An Invalid field error maps to a flag type that shows the message.
            sub.SetFlagType(SubTextControl.GetErrorType(FieldErrorType.Invalid), "Too short");
            Assert.Equal(("Too short", ViewStates.Visible), (error.Text, error.Visibility));
            // Marking the field checked must hide the error.
            sub.SetChecked(true);
            Assert.Equal(ViewStates.Gone, error.Visibility);
            sub.SetFlagType(SubTextControl.EFlagType.Required, "Needed");
            // Locking must hide the error and stop the control from taking clicks.
            sub.SetLocked(true, true);
            Assert.Equal((ViewStates.Gone, false), (error.Visibility, sub.Clickable));
            Assert.Equal(SubTextControl.EFlagType.Required, SubTextControl.GetErrorType(FieldErrorType.Required));
        }

        [Fact]
        public void GridTileShowsCheckMarkAndHidesBlankLabel()
        {
            var tile = Inflate<SquareGridImageControl>();
            tile.Checked = true;
            // A label made only of a space counts as blank and hides the label view, while Checked
            // shows the check mark.
            tile.Label = " ";
            Assert.Equal(ViewStates.Visible, tile.FindViewById<ImageView>(Resource.Id.checked_mark).Visibility);
            Assert.Equal(ViewStates.Gone, tile.FindViewById<TextView>(Resource.Id.image_text).Visibility);
            // Selecting the tile must also select its inner image.
            tile.Selected = true;
            Assert.True(tile.Image.Selected);
        }
    }
}
