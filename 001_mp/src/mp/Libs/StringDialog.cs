/*
 * Shows a modal text-entry dialog and reports the entered text through OnOK, or a cancel through
 * OnCancelled. RequestString builds and shows the dialog; once it is shown, the listener classes
 * attach to the OK button and the text field, and both route to DoOK. OK does not close the
 * dialog, so an OnOK handler can check the text, show a message with SetError and keep the dialog
 * open, or call Dismiss. DoOK, SetError and Dismiss act on the dialog and error view that
 * RequestString creates.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.App;

namespace mp.Libs
{

    public class StringDialogEventArgs
    {
        public string Text;
    }

    public class StringDialog
    {
        public event StringDialogEventHandler OnOK;
        public event EventHandler OnCancelled;
        Context context;
        TextView errorText;
        AlertDialog dialog;

        public StringDialog(Context context)
        {
            this.context = context;
            dialog = null;
        }

        public class MyOnShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
        {
            StringDialog stringDialog;
            public MyOnShowListener(StringDialog dialog)
            {
                stringDialog = dialog;
            }

            /// <summary>
            /// Runs after the dialog is shown, when its buttons exist. Replacing the positive
            /// button's click listener bypasses AlertDialog's default handling, which would
            /// otherwise close the dialog on every tap.
            /// </summary>
            public void OnShow(IDialogInterface dialog)
            {
                Button b = stringDialog.dialog.GetButton((int)DialogButtonType.Positive);
                b.SetOnClickListener(new MyOnClickListener(stringDialog));
                EditText txt = stringDialog.dialog.FindViewById<EditText>(Resource.Id.txtValue);
                txt.SetOnKeyListener(new MyOnKeyListener(stringDialog));
            }
        }

        public class MyOnKeyListener : Java.Lang.Object, View.IOnKeyListener
        {
            StringDialog stringDialog;

            public MyOnKeyListener(StringDialog dialog)
            {
                stringDialog = dialog;
            }

            public bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e)
            {
                // Enter and keycode 160 both submit, once, when the key goes down. Returning true
                // consumes the key, down and up, so it adds no newline.
                if (keyCode == Keycode.Enter || (int)keyCode == 160)
                {
                    if (e.Action == KeyEventActions.Down)
                        stringDialog.DoOK();
                    return true;
                }
                return false;
            }
        }

        public class MyOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            StringDialog stringDialog;

            public MyOnClickListener(StringDialog dialog)
            {
                stringDialog = dialog;
            }

            public void OnClick(View v)
            {
                stringDialog.DoOK();
            }
        }

        /// <summary>
        /// A maxLength of -1 leaves the length unlimited; showClear adds a third button.
        /// </summary>
        public void RequestString(string title, string message, string value, InputTypes inputType = InputTypes.ClassText, int maxLength = -1, bool showClear = false)
        {
            LayoutInflater layoutInflater = LayoutInflater.From(context);
            View rootView = layoutInflater.Inflate(Resource.Layout.layout_string_dialog, null);

            dialog = new AlertDialog.Builder(context).Create();
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            // Not cancelable, so neither the back key nor an outside tap can close it; only the
            // buttons can.
            dialog.SetCancelable(false);
            errorText = rootView.FindViewById<TextView>(Resource.Id.txtError);
            var txt = (EditText)rootView.FindViewById(Resource.Id.txtValue);
            txt.Text = value;
            txt.InputType = inputType;
            if (maxLength > -1)
                txt.SetMaxLength(maxLength);

            // The button is registered with no handler only so that it gets created; its real
            // click listener is set in MyOnShowListener.
            dialog.SetButton((int)DialogButtonType.Positive, "OK", (EventHandler<DialogClickEventArgs>)null);
            dialog.SetButton((int)DialogButtonType.Negative, "Cancel", (s, e) => {
                var d = (AlertDialog)s;
                d.Dismiss();
                OnCancelled?.Invoke(s, new EventArgs());
            });
            // Clear submits an empty string through DoOK. This button is not rewired, so it keeps
            // the dialog's default handling, which closes the dialog after the click.
            if (showClear)
                dialog.SetButton((int)DialogButtonType.Neutral, "Clear Value", (s, e) => {
                    txt.Text = "";
                    DoOK();
                });

            dialog.SetView(rootView);
            dialog.SetOnShowListener(new MyOnShowListener(this));
            dialog.Show();
        }

        /// <summary>
        /// Reads the field through the dialog rather than a saved reference. RequestString must
        /// have run first, since until then dialog is null.
        /// </summary>
        public void DoOK()
        {
            var txt = dialog.FindViewById<EditText>(Resource.Id.txtValue);
            var text = txt.Text;
            OnOK?.Invoke(this, new StringDialogEventArgs { Text = text });
        }

        public void ClearError()
        {
            SetError("");
        }

        /// <summary>
        /// Does nothing before RequestString has set errorText.
        /// </summary>
        public void SetError(string error)
        {
            if (errorText != null)
                errorText.SetText(error, TextView.BufferType.Normal);
        }

        public void Dismiss()
        {
            dialog?.Dismiss();
        }
    }
}
