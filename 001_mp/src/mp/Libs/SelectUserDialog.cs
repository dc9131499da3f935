using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace mp.Libs
{
    /// <summary>
    /// Encapsulates the building of a member-selection dialog.
    /// </summary>
    /// 
    public class SelectUserDialog
    {
        private Activity myActivity;
        private EventHandler OkHandler;
        private EventHandler CancelHandler;
        public string SelectedUsername;
        private string _Message;

        /// <summary>
        /// Either handler may be null.
        /// </summary>
        public SelectUserDialog(Activity activity, EventHandler OkHandler, EventHandler CancelHandler)
        {
            SelectedUsername = "";
            myActivity = activity;
            this.OkHandler = OkHandler;
            this.CancelHandler = CancelHandler;
            // Default message until SetMessage is called before ShowPopup.
            _Message = "Please Select a Member";
        }

        public void SetMessage(string msg)
        {
            _Message = msg;
        }

        // callback for when an OK button is tapped

        private void onOkButton(object item)
        {
            // The sender is the dialog itself for button clicks.
            var dialog = item as AlertDialog;
            if (dialog != null)
            {
                ListView itemsList = dialog.FindViewById<ListView>(Resource.Id.selector_list);

                if (itemsList != null)
                {
                    if (itemsList.Adapter is SelectionAdapter adapter)
                    {
                        // OK does nothing and keeps the old name if no row is checked.
                        SelectUserInfo info = AdapterSelection.GetCheckedValue(adapter);
                        if (info != null)
                        {
                            SelectedUsername = info.Username;

                            // call the user's OK button callback
                            this.OkHandler?.Invoke(this, new EventArgs());
                        }
                    }
                }
            }
        }

        // callback for when a CANCEL button is tapped

        private void onCancelButton(object item)
        {
            var dialog = item as AlertDialog;
            if (dialog != null)
            {
                // Hide, not Dismiss, so the dialog object stays attached to the activity.
                dialog.Hide();
                SelectedUsername = "";

                // call the user's CANCEL button callback
                this.CancelHandler?.Invoke(this, new EventArgs());
            }
        }

        // configure AlertConfiguration and display it

        public void ShowPopup(string title, List<SelectUserInfo> pp, List<int> selected)
        {
            // pp and selected go straight to the adapter; selected lists positions to show as
            // checked.
            AlertDialog.Builder builder = new AlertDialog.Builder(myActivity);

            View view = myActivity.LayoutInflater.Inflate(Resource.Layout.select_radio_layout, null);
            ListView radioList = view.FindViewById<ListView>(Resource.Id.selector_list);
            SelectionAdapter adapter = new SelectionAdapter(myActivity);
            adapter.SetData(pp, selected, Resource.Layout.select_radio_item);

            radioList.Adapter = adapter;
            radioList.Divider = ContextCompat.GetDrawable(myActivity, Resource.Drawable.listview_divider);
            // 5 dp converted to pixels for the current screen density.
            radioList.DividerHeight = myActivity.DpToPx(5);

            builder.SetView(view);
            AlertDialog dialog = builder.Create();
            dialog.SetTitle(title);
            dialog.SetMessage(_Message);

            // set OK and CANCEL button text
            dialog.SetButton((int)DialogButtonType.Positive, "OK", (s, e) =>
            {
                // handle OK button tap
                this.onOkButton(s);
            });
            dialog.SetButton((int)DialogButtonType.Negative, "CANCEL", (s, e) =>
            {
                // handle CANCEL button tap
                this.onCancelButton(s);
            });

            // indicate when an item is tapped
            // this is the only way to make the OK button "enabled"
            // no OK button handler will be called before this event happens

            adapter.SelectionChanged += (sender, e) =>
            {
                this.EnableOkButton(dialog, true);
            };

            // display the dialog

            try
            {
                dialog.Show();
            }
            catch (Android.Views.WindowManagerBadTokenException ex)
            {
                // Skips disabling OK since the dialog never showed.
                return;
            }

            // no item is initially checked
            // therefore the OK button is initially disabled

            this.EnableOkButton(dialog, false);
        }

        // set the "enabled" flag of the AlertDialog OK button

        private void EnableOkButton(AlertDialog dialog, bool enabled)
        {
            //Get the OK button
            Android.Widget.Button okButton = dialog.GetButton((int)DialogButtonType.Positive);

            //Set if button is Enabled
            if (okButton != null)
                okButton.Enabled = enabled;
        }
    }
}
