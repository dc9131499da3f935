/*
 * Shows a dialog that lets the user buy the Featured premium option for one item for 3 or 7 days,
 * paid from existing credit or after a top-up. All state lives in a FeaturedViewModel: item ids,
 * selected option, cost figures and featured status. The model is stored as JSON in the fragment
 * arguments and in saved state, and read back in OnViewStateRestored. OnTokenAcquired loads the
 * current status and cost and then renders the view. Choosing an option reloads the cost, and Ok
 * either buys at once through SetPremiumOptions or first opens a payment activity whose result
 * leads back into Ok.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalmeMex;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json;
using Android.Views.Animations;
using mp.Core.ViewModels;

namespace mp.Fragments
{
    /// <summary>
    /// Das DialogFragment Featured möchte den Emphängern zeigen, dass der Premium Dienst "Featured" gekauft bzw verlängert werden kann.
    /// </summary>
    public partial class FeaturedFragment : BaseFragment
    {
        /// <summary>
        /// Bundle key under which SaveState writes, and RestoreFromState reads, the model as JSON.
        /// </summary>
        const string ARG_MODEL = "model";
        Button Close;
        Button Ok;
        LinearLayout Option3Days, Option7Days;
        RadioButton Option3DaysRadio, Option7daysRadio;
        TextView AvailableCredit, CreditFromFeatured;
        TextView OpenTopUp, ToPaySum;
        LinearLayout FeaturedSubmitted;
        GridLayout SelectionLayer;
        LinearLayout PropertiesLayer;
        /// <summary>
        /// Request code for the payment activity; OnActivityResult acts only on results that carry
        /// this code.
        /// </summary>
        const int WEBVIEW_CODE = 1;
        TextView ActiveUntil;

        /// <summary>
        /// The ids go into the model and the model is serialized into Arguments, so that
        /// OnViewStateRestored can rebuild the model when there is no saved state.
        /// </summary>
        public static FeaturedFragment NewInstance(long sectionid, long itemid)
        {
            var ff = new FeaturedFragment();
            ff.Model.SectionId = sectionid;
            ff.Model.ItemId = itemid;
            var args = new Bundle();
            ff.SaveState(args);
            ff.Arguments = args;
            return ff;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.FeaturedLinksDialog, container, false);
        }

        /// <summary>
        /// Each option has two handlers, a click on its row and a touch on its radio button, and
        /// both make the same selection.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Close = view.FindViewById<Button>(Resource.Id.CloseButtonDialog);
            Ok = view.FindViewById<Button>(Resource.Id.OkButton);
            Option3Days = view.FindViewById<LinearLayout>(Resource.Id.ThreeDaysLayout);
            Option7Days = view.FindViewById<LinearLayout>(Resource.Id.SevenDays);
            Option3DaysRadio = view.FindViewById<RadioButton>(Resource.Id.ThreeDaysRadio);
            Option7daysRadio = view.FindViewById<RadioButton>(Resource.Id.SevenDaysRadio);
            AvailableCredit = view.FindViewById<TextView>(Resource.Id.TextCreditAvailable);
            CreditFromFeatured = view.FindViewById<TextView>(Resource.Id.TextCreditFromFeatured);
            OpenTopUp = view.FindViewById<TextView>(Resource.Id.TextOpenTopUp);
            ToPaySum = view.FindViewById<TextView>(Resource.Id.TextToPaySum);
            FeaturedSubmitted = view.FindViewById<LinearLayout>(Resource.Id.linearFeaturedSubmitted);
            SelectionLayer = view.FindViewById<GridLayout>(Resource.Id.SelectionOptionsLayout);
            PropertiesLayer = view.FindViewById<LinearLayout>(Resource.Id.linearTopupLayout);
            ActiveUntil = view.FindViewById<TextView>(Resource.Id.TextActiveUntil);
            Ok.Click += OkClicked;
            Close.Click += CloseClicked;
            Option3DaysRadio.Touch += Option3DaysRadio_Touched;
            Option3Days.Click += Options3Days_Clicked;
            Option7daysRadio.Touch += Option7DaysRadio_Touched;
            Option7Days.Click += Options7Days_Clicked;

        }

        private async void Option7DaysRadio_Touched(object? sender, View.TouchEventArgs e)
        {
            // Marking the touch handled keeps the radio button from toggling itself; the code sets
            // both radios so exactly one stays checked.
            e.Handled = true;
            Option7daysRadio.Checked = true;
            Option3DaysRadio.Checked = false;
            Model.SelectedOption = EPremiumOption.Featured_7days;
            await LoadOption();
        }

        private async void Options7Days_Clicked(object? sender, EventArgs e)
        {
            Option7daysRadio.Checked = true;
            Option3DaysRadio.Checked = false;
            Model.SelectedOption = EPremiumOption.Featured_7days;
            await LoadOption();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Runs after base so the model JSON is added to the bundle the base has filled.
            SaveState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
            // Saved state wins over Arguments, so changes made after creation survive recreation;
            // on first show the Arguments from NewInstance supply the ids.
            if (savedInstanceState != null)
                RestoreFromState(savedInstanceState);
            else
                RestoreFromState(Arguments);
        }
        /// <summary>
        /// Data is loaded first so RefreshView(true) sees the fetched status and can also decide
        /// whether the selection grid shows.
        /// </summary>
        public async override void OnTokenAcquired()
        {
            await LoadData();
            RefreshView(true);            
        }
        /// <summary>
        /// Saves the current state into a bundle
        /// </summary>
        /// <param name="outState"></param>
        private void SaveState(Bundle outState)
        {
            if (outState != null)
            {
                outState.PutString(ARG_MODEL, Newtonsoft.Json.JsonConvert.SerializeObject(Model));
            }
        }

        private async void Options3Days_Clicked(object? sender, EventArgs e)
        {
            Option7daysRadio.Checked = false;
            Option3DaysRadio.Checked = true;
            Model.SelectedOption = EPremiumOption.Featured_3days;
            await LoadOption();
        }

        private async void Option3DaysRadio_Touched(object? sender, View.TouchEventArgs e)
        {
            e.Handled = true;
            Option7daysRadio.Checked = false;
            Option3DaysRadio.Checked = true;
            Model.SelectedOption = EPremiumOption.Featured_3days;
            await LoadOption();
        }

        private async Task LoadOption()
        {
            // Ok stays disabled while the cost request runs, so a purchase cannot act on the
            // previous option's ToPay.
            Ok.Enabled = false;
            await UpgradeFeatured();
            // false leaves the selection grid alone; CloseSelectionScreen(true) then shows it with
            // a scale-in unless it is already visible.
            RefreshView(false);
            Ok.Enabled = true;
            CloseSelectionScreen(true);
        }

        private async Task LoadData()
        {
            var activity = GetBaseActivity();
            // Work runs only when online; if not, nothing is loaded and the view shows the model's
            // present values.
            if (IsOnline)
            {
                activity.ShowSpinner(true);
                Tuple<HttpStatusCode, PremiumOptionsStatusResult> premiumResult =
                 await ClientFact.FetchPage("",0,activity,ClientSettings.Get(activity)).GetPremiumOptionsStatus(Model.ItemId);
                // On any non-OK status the featured fields keep their current values.
                if (premiumResult.Item1 == System.Net.HttpStatusCode.OK)
                {
                    PremiumOptionsStatusResult psr = premiumResult.Item2;
                    ApplyFeaturedStatus(psr);
                }
                // Cost is only fetched when nothing is active yet and an option has been chosen.
                if (!Model.FeaturedActive && Model.SelectedOption != EPremiumOption.None)
                    await UpgradeFeatured();
                activity.ShowSpinner(false);
            }
        }

        private void ApplyFeaturedStatus(PremiumOptionsStatusResult psr)
        {
            // Looks for the Featured entry; if it is missing or inactive, the model is left
            // unchanged and FeaturedActive is never reset to false here.
            RalmeMex.PremiumOptionStatus status = psr.options.FirstOrDefault(x => x.Option == EPremiumOption.Featured);
            if (status != null && status.Active)
            {
                Model.FeaturedActive = true;
                Model.FeaturedUntil = status.Expiry;
            }
        }

        private void RefreshView(bool refreshOptions)
        {
            if (Model.FeaturedActive)
            {
                FeaturedSubmitted.Visibility = ViewStates.Visible;
                // The expiry is shown in local time as day.month.year and 24-hour hour:minute.
                ActiveUntil.Text = Model.FeaturedUntil.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                PropertiesLayer.Visibility = ViewStates.Gone;
            }
            else
            {
                FeaturedSubmitted.Visibility = ViewStates.Gone;
                PropertiesLayer.Visibility = ViewStates.Visible;
                // Math.Round(0.001M, 3) is 0.001, so a ToPay of 0.0005 counts as nothing to pay
                // and hides the top-up lines, while 0.01 shows them; OkClicked uses the same
                // threshold, so the button text matches what Ok will do.
                if (Model.ToPay <= Math.Round(0.001M, 3))
                {
                    ToPaySum.Visibility = ViewStates.Gone;
                    OpenTopUp.Visibility = ViewStates.Gone;
                    Ok.Text = Application.Context.Resources.GetString(Resource.String.featured_now);
                }
                else
                {
                    ToPaySum.Visibility = ViewStates.Visible;
                    OpenTopUp.Visibility = ViewStates.Visible;
                    // The same credit_1_2f format string is used for the top-up, cost and balance
                    // amounts.
                    OpenTopUp.Text = string.Format(Application.Context.Resources.GetString(Resource.String.credit_1_2f), Model.ToPay);
                    Ok.Text = Application.Context.Resources.GetString(Resource.String.featured_now2);
                }
                CreditFromFeatured.Text = string.Format(Application.Context.Resources.GetString(Resource.String.credit_1_2f), Model.Cost);
                AvailableCredit.Text = string.Format(Application.Context.Resources.GetString(Resource.String.credit_1_2f), Model.Balance);
                // With false the grid keeps its current visibility, because after an option change
                // CloseSelectionScreen controls it.
                if (refreshOptions)
                {
                    if (Model.SelectedOption == EPremiumOption.None || Model.FeaturedActive)
                    {
                        SelectionLayer.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        SelectionLayer.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        private void CloseSelectionScreen(bool animation)
        {
            // Returns early when the grid is already in the target state: visible for true, gone
            // for false.
            if ((SelectionLayer.Visibility == ViewStates.Visible && animation == true) ||
                                    (SelectionLayer.Visibility == ViewStates.Gone && animation == false))
            {
                return;
            }
            if (animation)
            {
                SelectionLayer.Visibility = ViewStates.Visible;
                // Scales from 0 to 1 around the horizontal centre and the top edge; FillAfter
                // keeps the final full-size frame.
                Android.Views.Animations.ScaleAnimation anim = new ScaleAnimation(0.0f, 1.0f, 0.0f, 1.0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0);
                anim.Duration = 250;
                anim.FillAfter = true;
                SelectionLayer.StartAnimation(anim);
            }
            else
            {
                Android.Views.Animations.ScaleAnimation anim = new ScaleAnimation(1.0f, 0.0f, 1.0f, 0.0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0);
                anim.Duration = 250;
                anim.FillAfter = false;
                // On the hide path the grid is set to Gone only when the shrink ends, so the
                // animation stays visible; a handler is added on every hide call.
                anim.AnimationEnd += Anim_AnimationEnd;
                SelectionLayer.StartAnimation(anim);
            }

        }
        
        private void Anim_AnimationEnd(object? sender, Animation.AnimationEndEventArgs e)
        {
            SelectionLayer.Visibility = ViewStates.Gone;
        }

        private void CloseClicked(object? sender, EventArgs e)
        {
            // Ends the host activity. No result is set here, so the caller gets Ok only if
            // OkClicked set it earlier, and otherwise the activity default of canceled.
            Activity.Finish();
        }

        public FeaturedViewModel Model = new FeaturedViewModel();

        /// <summary>
        /// Reads what SaveState wrote; a bundle without it keeps the model as it is.
        /// </summary>
        private void RestoreFromState(Bundle bundle)
        {
            var json = bundle?.GetString(ARG_MODEL);
            if (!string.IsNullOrEmpty(json))
            {
                // The whole model object is replaced, not merged, so fields set before the restore
                // are lost.
                Model = JsonConvert.DeserializeObject<FeaturedViewModel>(json);
            }
        }

        /// <summary>
        /// What the selected option costs, the user's credit and what is left to top up.
        /// </summary>
        private async Task UpgradeFeatured()
        {
            var host = GetBaseActivity();
            // Item1 is the HTTP status and Item2 the cost result; the request is for the single
            // selected option.
            var cost = await ClientFact.FetchByCode(AuthorizationProvider.Get(host), 0, host, ClientSettings.Get(host)).GetPremiumCost(new[] { Model.SelectedOption });
            // On failure the previous figures remain, so the view can still show values from an
            // earlier option.
            if (cost.Item1 == HttpStatusCode.OK && cost.Item2 != null)
            {
                Model.Cost = (decimal)cost.Item2.Cost;
                Model.Balance = (decimal)cost.Item2.Balance;
                Model.ToPay = (decimal)cost.Item2.ToPay;
            }
        }

        /// <summary>
        /// Once the top-up is paid the figures load again with the new credit, and the option is
        /// bought as with enough credit. An unpaid top-up leaves it unbought.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Other request codes and cancelled payments are ignored, and the option stays
            // unbought.
            if (requestCode == WEBVIEW_CODE && resultCode == (int)Result.Ok)
            {
                await UpgradeFeatured();
                RefreshView(false);
                // Calls Ok directly. If the refreshed ToPay is still above 0.001, this opens the
                // payment activity again instead of buying.
                OkClicked(Ok, EventArgs.Empty);
            }
        }

        /// <summary>
        /// With enough credit the option is bought at once and the caller hears Ok; otherwise the
        /// user tops up the credit first.
        /// </summary>
        private async void OkClicked(object? sender, EventArgs e)
        {
            // Anything above 0.001 still to pay sends the user to payment, with ToPay as the
            // amount; the purchase happens later through OnActivityResult.
            if (Model.ToPay > Math.Round(0.001M, 3))
            {
                StartActivityForResult(PaymentActivity.NewIntent(Activity, new PaymentViewModel { AmountExcl = Model.ToPay }), WEBVIEW_CODE);
                return;
            }

            var host = GetBaseActivity();
            // When offline, nothing happens and no message is shown.
            if (!IsOnline)
            {
                return;
            }
            host.ShowSpinner(true);
            // Sends the selected option for this item; the response has the same status shape that
            // LoadData reads.
            var result = await ClientFact.FetchPage(AuthorizationProvider.Get(host), 0, host, ClientSettings.Get(host)).SetPremiumOptions(Model.ItemId, new[] { Model.SelectedOption });
            host.ShowSpinner(false);
            if (result.Item1 == HttpStatusCode.OK && result.Item2 != null)
            {
                // The activity stays open and now shows the submitted panel with the expiry; the
                // Ok result reaches the caller when Close finishes it.
                ApplyFeaturedStatus(result.Item2);
                RefreshView(true);
                Activity.SetResult(Result.Ok);
            }
        }
    }
}
