/*
 * Shows an untitled, non-cancellable dialog built from the waiting layout with a caption, and
 * dismisses it on request. ShowDialog must run before HideDialog, because only ShowDialog creates
 * the dialog.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace mp.Controls
{
    public class SpinnerDialog
    {
        Activity activity;
        Dialog mDialog;

        public SpinnerDialog(Activity activity)
        {
            this.activity = activity;
        }

        public void ShowDialog(string caption, bool transparent = false)
        {
            // Each call builds a new dialog and keeps only the latest one, so HideDialog dismisses
            // just that one.
            mDialog = new Dialog(activity);
            mDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            mDialog.SetCancelable(false);
            mDialog.SetContentView(Resource.Layout.waiting);

            if (transparent) mDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

            TextView cap = mDialog.FindViewById<TextView>(Resource.Id.caption);
            if (cap != null) cap.Text = caption;

            mDialog.Show();
        }

        public void HideDialog()
        {
            mDialog.Dismiss();
        }
    }
}
