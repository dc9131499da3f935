/*
 * First step of mobile-number validation: it shows a phone form and the last error from the shared
 * model, and validates the entered number on Next. Model, StartValidation and the progress dialog
 * come from BaseValidateMobileFragment. On success, the model is handed to the
 * ValidateMobileFragment found by tag, which moves on to the next step.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Widget;
using Java.Lang;
using RalmeMex;
using Xamarin.Essentials;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace mp.Fragments
{
    public partial class ValidateMobileStep1Fragment : BaseValidateMobileFragment
    {
        #region Private Fields

        private Button _bNext;
        private EditText _edtPhone;
        private TextView _tvMessage;
        private LinearLayout _linearLayout;
        private TextView _tvLastError;

        #endregion

        #region Android override methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.validatemobile1, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _bNext = view.FindViewById<Button>(Resource.Id.bNext);
            _edtPhone = view.FindViewById<EditText>(Resource.Id.edtPhone);
            _tvMessage = view.FindViewById<TextView>(Resource.Id.tvMessage);
            _linearLayout = view.FindViewById<LinearLayout>(Resource.Id.llPhoneForm);
            _tvLastError = view.FindViewById<TextView>(Resource.Id.tvLastError);

            _bNext.Click += bNext_Click;
        }

        #endregion

        #region UI events

        private async void bNext_Click(object sender, EventArgs e)
        {
            // The raw text is stored untrimmed before the validation reads it.
            Model.PhoneNumber = _edtPhone.Text;
            HideSoftKeyboard(_edtPhone);
            var validationPassed = await StartValidation();
            // The progress dialog is closed whether validation passed or failed.
            CloseProgressDialog();
            if (!validationPassed) return;
            // If no fragment is found under that tag, the click ends here and the validated model
            // is not passed on.
            var viewModelFrag = Activity.SupportFragmentManager.FindFragmentByTag(FragmentTags.ValidateMobileFragmentTag) as ValidateMobileFragment;
            if (viewModelFrag == null) return;
            // The model is pushed before NextStep so that the next step sees the entered number.
            viewModelFrag.UpdateModel(Model);
            viewModelFrag.NextStep();
        }

        #endregion

        #region Initialize the Model and UI

        protected override Task InitModel()
        {
            // Nothing is loaded; the model is used as it already is.
            return Task.CompletedTask;
        }

        public override void InitUI()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            _edtPhone.Text = Model.PhoneNumber;
            // The form shows only when Step1ShowForm is true. The message view shows only when
            // LastErrorDetail has text, so null or "" hides it.
            _linearLayout.SetVisibleOrGone(Model.Step1ShowForm);
            _tvMessage.SetVisibleOrGone(!string.IsNullOrEmpty(Model.LastErrorDetail));
            _tvMessage.Text = Model.LastErrorDetail;
        }
        #endregion

    }
}
