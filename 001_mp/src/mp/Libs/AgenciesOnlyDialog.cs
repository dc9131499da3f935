/*
 * Shows a non-cancelable dialog with two buttons, inflated from the agencies_only layout.
 * ShowDialog wires the buttons and shows the dialog. OK dismisses the dialog and raises Dismissed.
 * Cancel opens a fixed web address in a viewing activity and leaves the dialog on screen. The
 * owning activity supplies the inflater context, the dialog builder and the activity launcher.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace mp.Libs
{
    public class AgenciesOnlyDialog
    {
        private AlertDialog _alertDialog;
        private Activity _parentActivity;
        private Button _okButton;
        private Button _cancelButton;

        public event EventHandler Dismissed;

        public AgenciesOnlyDialog(Activity activity)
        {
            _parentActivity = activity;
            return;
        }

        /// <summary>
        /// Returns false only when Show throws because the activity's window token is no longer
        /// valid.
        /// </summary>
        public bool ShowDialog()
        {
            LayoutInflater layoutInflater = LayoutInflater.FromContext(_parentActivity);
            View view = layoutInflater.Inflate(Resource.Layout.agencies_only_layout, null);
            if (view != null)
            {
                _okButton = view.FindViewById<Button>(Resource.Id.agenciesOnlyOK);
                _cancelButton = view.FindViewById<Button>(Resource.Id.agenciesOnlyCancel);
                _okButton.Click += _btnOK_Clicked;
                _cancelButton.Click += _btnCancel_Clicked;
                AlertDialog.Builder builder = new AlertDialog.Builder(_parentActivity);
                builder.SetView(view);
                _alertDialog = builder.Create();

                // fail gracefully in case the activity window is no longer valid
                try
                {
                    // Back presses and outside taps cannot close the dialog, so the two buttons
                    // are the only way out.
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

        /// <summary>
        /// Sends an ACTION_VIEW intent for NATIONAL_GO_URL. It does not dismiss the dialog or raise
        /// Dismissed.
        /// </summary>
        private void _btnCancel_Clicked(object sender, EventArgs e)
        {
            string cancelURL = Constants.NATIONAL_GO_URL;
            Intent request = new Intent(Intent.ActionView);
            request.SetData(Android.Net.Uri.Parse(cancelURL));
            _parentActivity.StartActivity(request);
        }

        private void _btnOK_Clicked(object sender, EventArgs e)
        {
            // Dismiss releases this dialog's window; a later ShowDialog builds a new one.
            _alertDialog.Dismiss();
            // Dismissed carries null event args, so handlers must not read them.
            this.Dismissed?.Invoke(this, null);
        }

    }
}
