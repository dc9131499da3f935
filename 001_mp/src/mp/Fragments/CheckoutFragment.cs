/*
 * Runs the checkout screen for one item: it shows the item and a delivery-address form, sends the
 * address to the server to start checkout, and acts on the reply. State lives in a
 * CheckoutViewModel that moves between bundles as JSON under one key. Init writes it into the
 * arguments, OnSaveInstanceState writes it into the saved state, and LoadState reads either back
 * in OnViewCreated. On a fresh start the views are filled once OnTokenAcquired has loaded the
 * model. After a restore they are filled at once from the saved model. Confirming calls
 * DoCheckout, which reads the form into the model and branches on the server's reply.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using RalmeMex;
using System;
using System.Linq;
using mp.Core.ViewModels;
using mp.Libs;
using System.Net;
using System.Threading.Tasks;

namespace mp.Fragments
{
    [FragmentOptions(HasDefaultMenu = true)]
    public partial class CheckoutFragment : BaseFragment
    {
        TextView _titleText;

        ImageView _imageView;

        TextView _nameText;

        TextView _dateText;

        TextView _amountText;

        EditText _nameEditText;

        EditText _houseEditText;

        EditText _streetEditText;

        EditText _telEditText;

        Spinner _localitySpinner;

        EditText _postcodeEditText;

        Button _cancelButton;

        Button _confirmButton;

        Button _payPalCheckButton;

        Button _payPalCheckCancelButton;

        LinearLayout _payPalCheckLayout;

        LinearLayout _payPalCheckCancelLayout;

        LinearLayout _cancelLayout;

        LinearLayout _confirmLayout;

        TextView _errorText;

        /// <summary>
        /// Bundle key under which InitState stores, and LoadState reads, the model serialized as
        /// JSON.
        /// </summary>
        const string _jsonModelKey = "model";

        public static CheckoutFragment NewInstance(long itemId, long orderId = -1)
        {
            var f = new CheckoutFragment();
            f.Init(itemId, orderId);

            return f;
        }

        /// <summary>
        /// Sets the ids on the current model and serializes it into a new arguments bundle, so
        /// LoadState in OnViewCreated brings them back. orderId is -1 when not given.
        /// </summary>
        public void Init(long itemId, long orderId = -1)
        {
            var args = new Bundle();
            _model.ItemID = itemId;
            _model.OrderID = orderId;
            InitState(args);
            Arguments = args;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_checkout, container, false);
        }

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
            _titleText = view.FindViewById<TextView>(Resource.Id.titleText);
            _nameText = view.FindViewById<TextView>(Resource.Id.nameText);
            _dateText = view.FindViewById<TextView>(Resource.Id.dateText);
            _amountText = view.FindViewById<TextView>(Resource.Id.amount);
            _imageView = view.FindViewById<ImageView>(Resource.Id.imageView);
            _nameEditText = view.FindViewById<EditText>(Resource.Id.name);
            _houseEditText = view.FindViewById<EditText>(Resource.Id.house);
            _streetEditText = view.FindViewById<EditText>(Resource.Id.street);
            _localitySpinner = view.FindViewById<Spinner>(Resource.Id.locality);
            _postcodeEditText = view.FindViewById<EditText>(Resource.Id.postcode);
            _telEditText = view.FindViewById<EditText>(Resource.Id.tel);
            _confirmButton = view.FindViewById<Button>(Resource.Id.confirmButton);
            _cancelButton = view.FindViewById<Button>(Resource.Id.cancelButton);
            _payPalCheckButton = view.FindViewById<Button>(Resource.Id.paypalCheckConfirm);
            _payPalCheckCancelButton = view.FindViewById<Button>(Resource.Id.paypalCheckCancel);
            _errorText = view.FindViewById<TextView>(Resource.Id.errorText);
            _cancelLayout = view.FindViewById<LinearLayout>(Resource.Id.cancelLayout);
            _confirmLayout = view.FindViewById<LinearLayout>(Resource.Id.confirmLayout);
            _payPalCheckLayout = view.FindViewById<LinearLayout>(Resource.Id.paypalCheckLayout);
            _payPalCheckCancelLayout = view.FindViewById<LinearLayout>(Resource.Id.paypalCheckCancelLayout);

            _confirmButton.Click += OnConfirmClick;
            _payPalCheckButton.Click += OnPayPalConfirmClick;
            _payPalCheckCancelButton.Click += OnPayPalCancelClick;
            _cancelButton.Click += OnCancelClick;

            // A fresh start only restores the model from the arguments and leaves the views to
            // OnTokenAcquired. A restored fragment fills its views right away from the saved
            // model.
            if (savedInstanceState == null)
            {
                LoadState(Arguments);
            }
            else
            {
                LoadState(savedInstanceState);
                Refresh();
            }
        }

        void OnCancelClick(object sender, EventArgs eventArgs)
        {
            Activity.Finish();
        }

        /// <summary>
        /// Opens the user items screen with the arguments shown and closes this screen.
        /// </summary>
        void OnPayPalCancelClick(object sender, EventArgs eventArgs)
        {
            var i = UserItemsActivity.NewInstance(Activity, -1L, 2);
            StartActivity(i);
            Activity.Finish();
        }

        /// <summary>
        /// DoCheckout reports its own failures in the error text, so this handler only starts it.
        /// </summary>
        async void OnConfirmClick(object sender, EventArgs eventArgs)
        {
            await DoCheckout();
        }

        void OnPayPalConfirmClick(object sender, EventArgs eventArgs)
        {
            Activity.Finish();
        }

        public async Task DoCheckout()
        {
            var activity = GetBaseActivity();
            // When offline, nothing is read or sent and the confirm button is left as it was.
            if (!IsOnline)
            {
                return;
            }

            // The confirm button stays disabled until the request finishes, so a second tap cannot
            // start another checkout in the meantime.
            _confirmButton.Enabled = false;
            HideError();

            try
            {
                try
                {
                    // Reading the form inside the try means a failure while reading it is reported
                    // the same way as a failed request.
                    ReadDetails();
                    activity.ShowSpinner(true);

                    var client = ClientFact.FetchByCode(AuthorizationProvider.Get(activity), 0, activity, ClientSettings.Get(activity));
                    var baseUrl = ApiClient.baseUrl;
                    // Both return addresses are built from the API base URL and the item id, using
                    // format strings from StringLookup.
                    var successUrl = string.Format(StringLookup.GetString(10148), baseUrl, _model.ItemID);
                    var cancelUrl = string.Format(StringLookup.GetString(10218), baseUrl, _model.ItemID);

                    var response = await client.StartCheckout(_model.ItemID, _model.Details, successUrl, cancelUrl);

                    var result = response?.Item2;

                    // A failed request has no result to act on; a non-zero error code takes
                    // priority over every payment or completion flag.
                    if (response == null || response.Item1 != HttpStatusCode.OK || result == null)
                    {
                        ShowCheckoutResult(null);
                    }
                    else if (result.Error != PayError.ERROR_NONE)
                    {
                        ShowCheckoutResult(result);
                    }
                    else if (result.RedirectToPayment && result.RedirectUrl.Length > 0)
                    {
                        // Reached only when the redirect flag is set and the URL is non-empty. A
                        // set flag with an empty URL falls through to the PreApproved check.
                        OpenUrl(result.RedirectUrl);
                    }
                    else if (result.PreApproved)
                    {
                        // A pre-approved checkout closes the screen with an OK result. When none
                        // of these branches match, nothing is shown and the button is simply
                        // re-enabled.
                        Activity.SetResult(Android.App.Result.Ok);
                        Activity.Finish();
                    }
                }
                catch (Java.Lang.NullPointerException)
                {
                }
                catch (Exception)
                {
                    // A Java NullPointerException is ignored without any message, while every
                    // other exception shows the generic error.
                    ShowGenericError();
                }
            }
            finally
            {
                // The spinner is hidden whatever the outcome of the request or its handling.
                activity.ShowSpinner(false);
            }

            _confirmButton.Enabled = true;
        }

        void ReadDetails()
        {
            // The selected item is cast to string, which is the type of the adapter UpdateViews
            // builds.
            var locality = (string)_localitySpinner.SelectedItem;
            // Every field is trimmed before it is stored, so surrounding spaces are not sent with
            // the details.
            _model.Details = new CheckoutDetails()
            {
                Name = _nameEditText.Text.Trim(),
                House = _houseEditText.Text.Trim(),
                Street = _streetEditText.Text.Trim(),
                Locality = locality.Trim(),
                Postcode = _postcodeEditText.Text.Trim(),
                Telephone = _telEditText.Text.Trim()
            };
        }

        /// <summary>
        /// An error code of 0 clears the error area. A non-empty server message is formatted for
        /// display. Anything else, and no result at all, shows the generic error.
        /// </summary>
        void ShowCheckoutResult(StartCheckoutResult result)
        {
            if (result == null)
            {
                ShowGenericError();
                return;
            }

            if (result.Error == PayError.ERROR_NONE)
            {
                _errorText.Visibility = ViewStates.Gone;
                _errorText.Text = "";
                return;
            }

            if (result.Errors != null && result.Errors.Length != 0)
            {
                _errorText.Visibility = ViewStates.Visible;
                _errorText.Text = Helpers.FormatErrorsForTextBox(result.Errors);
                return;
            }

            ShowGenericError();
        }

        void ShowGenericError()
        {
            _errorText.Visibility = ViewStates.Visible;
            _errorText.Text = StringLookup.GetString(10039);
        }

        void HideError()
        {
            _errorText.Text = "";
            _errorText.Visibility = ViewStates.Gone;
        }

       public override void OnSaveInstanceState(Bundle outState)
		{
            InitState(outState);
		}

        /// <summary>
        /// Writes the whole model as JSON and skips a null bundle. It serves both the arguments
        /// built in Init and the saved state.
        /// </summary>
        void InitState(Bundle outState)
        {
            if (outState != null)
            {
                outState.PutString(_jsonModelKey, Newtonsoft.Json.JsonConvert.SerializeObject(_model));
            }
        }

        public override async void OnTokenAcquired()
        {
            await LoadModel();
            UpdateViews();
        }

        /// <summary>
        /// When offline, the model is left unchanged, but OnTokenAcquired still calls UpdateViews
        /// afterwards with whatever the model holds. Only ApiException is caught here, and its
        /// message goes to ShowLoadError.
        /// </summary>
        async Task LoadModel()
        {
            var activity = GetBaseActivity();
            if (!IsOnline)
            {
                return;
            }

            activity.ShowSpinner(true);

            try
            {
                await _model.Load(AuthorizationProvider.Get(activity), activity, ClientSettings.Get(activity));
            }
            catch (ApiException e)
            {
                ShowLoadError(e.ErrorMessage);
            }
            finally
            {
                activity.ShowSpinner(false);
            }
        }

		public void Refresh()
        {
            UpdateViews();
        }

        bool IsSelectedLocality(string locality)
        {
            // Uses exact, case-sensitive string equality, so a saved locality that differs only in
            // case does not match.
            return locality == _model.Details.Locality;
        }

        /// <summary>
        /// Created with the fragment, so Init can set ids before any bundle exists. LoadState
        /// replaces the whole object with the deserialized copy.
        /// </summary>
        CheckoutViewModel _model = new CheckoutViewModel();

        /// <summary>
        /// Reads what InitState wrote; a bundle without it keeps the model as it is.
        /// </summary>
        void LoadState(Bundle bundle)
        {
            // An empty string counts as no saved model, the same as a missing key or a null
            // bundle.
            var json = bundle?.GetString(_jsonModelKey);
            if (!string.IsNullOrEmpty(json))
            {
                _model = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckoutViewModel>(json);
            }
        }

        /// <summary>
        /// Shows the item, its total with delivery and the delivery address, with the address's
        /// locality picked from the app's localities.
        /// </summary>
        void UpdateViews()
        {
            _nameText.Text = _model.ItemName;
            _amountText.Text = ServiceLocator.Formatter.FormatPriceValue(_model.Total);
            _imageView.LoadImage(_model.ItemImage);
            _nameEditText.Text = _model.Details.Name;
            _houseEditText.Text = _model.Details.House;
            _streetEditText.Text = _model.Details.Street;
            _postcodeEditText.Text = _model.Details.Postcode;
            _telEditText.Text = _model.Details.Telephone;

            // Localities come from the app's cache and are listed by name only.
            var localities = ((PageLoader)ServiceLocator.Api).Cache.GetLocalities(0).Select(l => l.Name).ToList();
            _localitySpinner.Adapter = new ArrayAdapter<string>(Context, Resource.Layout.checkout_locality_item, localities);
            // FindIndex returns -1 when the saved locality is not in the list, and Math.Max turns
            // that into 0. With localities A and B and a saved locality C, the first entry, A, is
            // selected.
            _localitySpinner.SetSelection(Math.Max(0, localities.FindIndex(IsSelectedLocality)));
        }
    }
}
