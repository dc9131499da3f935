using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace mp.Libs
{
    public class RadiosDialogEventArgs
    {
        public int SelectedIndex;
        public string SelectedItem;
    }

    /// <summary>
    /// Encapsulates the building and display of radios dialog.
    /// </summary>
    /// 
    public class RadiosDialog
    {
        /// <summary>
        /// The handler for button OK event. The handler receives one parameter of type
        /// <see cref="RadiosDialogEventArgs"/> as its argument which exposes the checked radio.
        /// </summary>
        public event RadiosDialogEventHandler OnOK;
        /// <summary>
        /// The handler for button CANCEL event, has a single parameter of  type <see cref="EventArgs"/>.
        /// </summary>
        public event EventHandler OnCancelled;

        private Context mContext;
        private AlertDialog mDialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadiosDialog"/> class.
        /// </summary>
        /// <param name="context">A context for the radios dialog.</param>
        public RadiosDialog(Context context)
        {
            this.mContext = context;
        }

        /// <summary>
        /// iSelected is the index first checked; -1 leaves none checked.
        /// </summary>
        public void RequestRadios(string title, string[] options, int iSelected)
        {
            AlertDialog.Builder mAlertDialog = new AlertDialog.Builder (this.mContext);

            // create AlertDialog
            mAlertDialog.SetSingleChoiceItems(options, iSelected, (EventHandler<DialogClickEventArgs>)null);
            this.mDialog = mAlertDialog.Create();
            this.mDialog.SetTitle(title);

            // configure buttons
            this.mDialog.SetCancelable(false);
            // OK dismisses after the handler. With nothing checked the handler gets index -1 and no
            // item.
            this.mDialog.SetButton((int)DialogButtonType.Positive, "OK", (s, e) =>
            {
                var listView = this.mDialog.ListView;

                this.OnOK?.Invoke(this, new RadiosDialogEventArgs
                {
                    SelectedIndex = listView.CheckedItemPosition,
                    SelectedItem = listView.CheckedItemPosition < 0 ? null : (string)listView.Adapter.GetItem(listView.CheckedItemPosition)
                });
            });
            // Cancel dismisses before raising OnCancelled, so handlers see a closed dialog.
            this.mDialog.SetButton((int)DialogButtonType.Negative, "Cancel", (s, e) =>
            {
                this.mDialog.Dismiss();
                this.OnCancelled?.Invoke(this, new EventArgs());
            });
            // show the dialog
            this.mDialog.Show();
        }
        /// <summary>
        /// Safe to call before RequestRadios, since mDialog may be null.
        /// </summary>
        public void Dismiss()
        {
            this.mDialog?.Dismiss();
        }
    }

}
