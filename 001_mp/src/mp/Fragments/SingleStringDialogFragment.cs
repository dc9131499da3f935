/*
 * Shows a caption and an editable text, both read from the fragment's arguments. newInstance puts
 * them in the arguments, OnViewCreated fills the views from them, and Save sends the edited text
 * back to the target fragment as a result before closing. Cancel closes without sending anything.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.App;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;

namespace mp.Fragments
{
    public class SingleStringDialogFragment : AppCompatDialogFragment
    {
        private const string KEY_CAPTION = "caption";
        private const string KEY_ENTRY = "entry";
        /// <summary>
        /// Key of the result extra the target reads. It holds the same value as KEY_ENTRY but names
        /// the returned text, not the argument.
        /// </summary>
        public const string I_ENTRY = "entry";
        private EditText editTextEntry;
        /// <summary>
        /// The values go in Arguments rather than fields, so they come back when the system
        /// recreates the fragment.
        /// </summary>
        public static SingleStringDialogFragment newInstance(
                                                            string Caption, string Entry)
        {
            Bundle args = new Bundle();
            args.PutString(KEY_CAPTION, Caption);
            args.PutString(KEY_ENTRY, Entry);
            SingleStringDialogFragment fragment = new SingleStringDialogFragment();
            fragment.Arguments = args;
            return fragment; ;
        }
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_dialog_single_string, container);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TextView txtCaption = view.FindViewById<TextView>(Resource.Id.edit_txtCaption);
            // Get field from view
            txtCaption.Text = Arguments.GetString(KEY_CAPTION);
            editTextEntry = view.FindViewById<EditText>(Resource.Id.edit_textEntry);
            editTextEntry.Text = Arguments.GetString(KEY_ENTRY);

            Button btnSave = view.FindViewById<Button>(Resource.Id.edit_btnSave);
            // Calls the target's OnActivityResult directly with the request code it was set with.
            // The result is sent before Dismiss, so it arrives while the dialog still exists.
            btnSave.Click += (object sender, System.EventArgs e) =>
            {
                Intent intent = new Intent();
                intent.PutExtra(I_ENTRY, editTextEntry.Text);
                TargetFragment.OnActivityResult(TargetRequestCode, (int)Result.Ok, intent);
                this.Dismiss();
            };

            Button btnCancel = view.FindViewById<Button>(Resource.Id.edit_btnCancel);
            btnCancel.Click += (object sender, System.EventArgs e) =>
            {
                this.Dismiss();
            };
        }
    }
}
