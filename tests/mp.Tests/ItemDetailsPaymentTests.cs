/*
 * Walks the listing screens through the test host: a result row opens the details, whose buttons
 * and menu lead on to the watch list, featured options, seller search, owner edit, checkout and
 * payment. Calls that need the signed-in user's token throw in this host. Many tests therefore
 * check the last recorded exception or the screen dump for the call path instead of a server
 * answer. Private methods are reached by reflection to hand in what a load would deliver. Drop-in
 * answers through DropInActivity.NextResult and NextData, and with neither set its answer is a
 * cancel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Com.Braintreepayments.Api.Dropin;
using Com.Braintreepayments.Api.Models;
using Java.Interop;
using mp.Core.Models;
using mp.Core.ViewModels;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class ItemDetailsPaymentTests
    {
        // The results screen with one row, as the server's answer would fill it, then a tap on it.
        static (ListingsFragment, ItemDetailsActivity) OpenDetailsFromResults(long id)
        {
            // The listings fragment goes into the main activity's frame container, where the
            // results list lives.
            var main = App.Main();
            var listings = ListingsFragment.NewInstance(new PageFilters { Query = "car" }, true);
            AndroidHost.Act(() => main.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, listings, null));
            var list = listings.View.FindViewById<RecyclerView>(Resource.Id.listings_list);
            var row = new ListItemModel { PKID = id, Title = "Red car", Image = "" };
            // The row goes into the view model first. SetItems and NotifyDataSetChanged then bind
            // it in one Act, so view holder 0 exists for the tap.
            listings.ViewModel.Listings.Add(row);
            var section = (ListingSection)list.GetAdapter();
            AndroidHost.Act(() =>
            {
                section.SetItems(main, listings.ViewModel.Listings);
                section.NotifyDataSetChanged();
            });
            // Tapping row 0 must leave ItemDetailsActivity as the current activity.
            AndroidHost.Act(() => list.FindViewHolderForAdapterPosition(0).ItemView.PerformClick());
            return (listings, Assert.IsType<ItemDetailsActivity>(AndroidHost.CurrentActivity));
        }

        /// <summary>
        /// Looks up the fragment placed in the Android content root and asserts its type.
        /// </summary>
        static T Fragment<T>(Activity activity) where T : AndroidX.Fragment.App.Fragment =>
            Assert.IsType<T>(((AndroidX.Fragment.App.FragmentActivity)activity).SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content));

        [Fact]
        public void AResultRowOpensTheDetailsWithItsTitleAndTheLoadGetsToGetItemDetail()
        {
            var (_, details) = OpenDetailsFromResults(42);
            // The title shown comes from the tapped row.
            Assert.Equal("Red car", details.FindViewById<TextView>(Resource.Id.name).Text);
            var screen = AndroidHost.DumpScreen();
            // The stack trace in the dump shows that LoadItemDetails reached GetItemDetail.
            Assert.Contains("at MarketplaceClient.GetItemDetail", screen);
            Assert.Contains("at mp.Fragments.ItemDetailsFragment.LoadItemDetails", screen);
        }

        [Fact]
        public void TheWatchButtonSendsTheWatchBroadcastThatTheResultsReceive()
        {
            var (listings, details) = OpenDetailsFromResults(42);
            AndroidHost.Act(() => details.FindViewById<Button>(Resource.Id.btnWatch).PerformClick());
            // The watch reaches the results' view model: 42 enters the watch list and the row is
            // flagged as watched.
            Assert.Contains(42L, listings.ViewModel.WatchList);
            Assert.True(listings.ViewModel.Listings[0].IsWatched);
        }

        [Fact]
        public void TheDetailsMenuOpensTheFeaturedOptionsWhoseLoadGetsToGetPremiumOptionsStatus()
        {
            OpenDetailsFromResults(42);
            AndroidHost.Act(() => AndroidHost.SelectOptionsItem(Resource.Id.ExtraDetailsPremiumActivity));
            var premium = Assert.IsType<ExtraDetailsPremiumActivity>(AndroidHost.CurrentActivity);
            // The featured page received the listing's id, 42, from the details screen.
            Assert.Equal(42, Fragment<FeaturedFragment>(premium).Model.ItemId);
            Assert.Contains("at MarketplaceClient.GetPremiumOptionsStatus", AndroidHost.DumpScreen());
        }

        [Fact]
        public void ThePhotoViewerShowsThePhotoInViewOfAll()
        {
            App.Start();
            var intent = EditPostGalleryActivity.NewInstance(Application.Context, new List<string> { "a", "b", "c" }, 1, false);
            var gallery = AndroidHost.Launch<EditPostGalleryActivity>(intent);
            // Index 1 of three photos shows as "2/3", so the label counts from one.
            Assert.Equal("2/3", gallery.FindViewById<TextView>(Resource.Id.labelIndexInfo).Text);
            AndroidHost.PressBack();
            Assert.True(gallery.IsFinishing);
        }

        static (PaymentActivity, PaymentFragment) OpenPayment()
        {
            App.Main();
            // VATRate 18 is the rate the incl-VAT label applies in the single-fee test below.
            var model = new PaymentViewModel { VATRate = 18, OrderUID = "order-1" };
            var activity = AndroidHost.Launch<PaymentActivity>(PaymentActivity.NewIntent(Application.Context, model));
            return (activity, Fragment<PaymentFragment>(activity));
        }

        // The Drop-in started for the payment screen, as its Pay button does once it has the token.
        static void StartDropIn(PaymentActivity activity, PaymentFragment payment) =>
            AndroidHost.Act(() => payment.StartActivityForResult(new DropInRequest().ClientToken("token").GetIntent(activity), 1));

        [Fact]
        public void PayOpensTheOrderWithTheUsersTokenBeforeTheDropIn()
        {
            var (activity, _) = OpenPayment();
            AndroidHost.Act(() => activity.FindViewById<Button>(Resource.Id.buttonPay).PerformClick());
            // The last exception comes from the token lookup Pay makes, and no Drop-in screen
            // replaces the payment screen.
            App.AssertHiddenString(AndroidHost.Exceptions[AndroidHost.Exceptions.Count - 1]);
            Assert.Contains("at mp.Fragments.PaymentFragment.OnPayClick", AndroidHost.DumpScreen());
            Assert.Contains("AuthorizationProvider.Get", AndroidHost.DumpScreen());
            Assert.IsType<PaymentActivity>(AndroidHost.CurrentActivity);
        }

        [Fact]
        public void TheDropInsDefaultAnswerLeavesUnpaidWithoutCallingTheServer()
        {
            var (activity, payment) = OpenPayment();
            // No NextResult is set, so Drop-in gives its default answer: payment finishes Canceled
            // and the dump shows no PaymentFragment.OnActivityResult frame.
            StartDropIn(activity, payment);
            Assert.True(activity.IsFinishing);
            Assert.Equal(Result.Canceled, activity.ResultCode);
            Assert.DoesNotContain("PaymentFragment.OnActivityResult", AndroidHost.DumpScreen());
        }

        [Fact]
        public void ANonceFromTheDropInGoesOnToPayTheAmountWithVat()
        {
            var (activity, payment) = OpenPayment();
            AndroidHost.Act(() => activity.FindViewById<RadioButton>(Resource.Id.radioButtonSingleFee).Checked = true);
            // The single fee is 40.00 before VAT, and at 18 percent the total is 40.00 × 1.18 =
            // 47.20.
            Assert.Equal("40.00", activity.FindViewById<TextView>(Resource.Id.textViewExcl).Text);
            Assert.Equal("47.20", activity.FindViewById<TextView>(Resource.Id.textViewIncl).Text);

            // The nonce is set by its Java getter name, and the result travels in the data intent
            // under ExtraDropInResult.
            var result = new DropInResult();
            JniPeerValues.Set(result, "getPaymentMethodNonce", new PaymentMethodNonce { Nonce = "nonce-1" });
            DropInActivity.NextResult = Result.Ok;
            DropInActivity.NextData = new Intent().PutExtra(DropInResult.ExtraDropInResult, result);
            StartDropIn(activity, payment);
            // The client for PayWithBraintree takes the user's token, whose key is a hidden string.
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("at mp.AuthorizationProvider.Get", screen);
            Assert.Contains("at mp.Fragments.PaymentFragment.OnActivityResult", screen);
            // With a nonce, the fragment goes on toward payment and the screen does not finish.
            Assert.False(activity.IsFinishing);
        }

        [Fact]
        public void FeaturedIsMarkedActiveOnlyWhenTheServerSaysSo()
        {
            // The fragment is only constructed, never shown, and the status is handed in by
            // reflection.
            var featured = FeaturedFragment.NewInstance(1, 42);
            var apply = typeof(FeaturedFragment).GetMethod("ApplyFeaturedStatus", BindingFlags.NonPublic | BindingFlags.Instance);
            var status = new PremiumOptionStatus { Option = EPremiumOption.Featured, Active = false };
            apply.Invoke(featured, new object[] { new PremiumOptionsStatusResult { options = new[] { status } } });
            Assert.False(featured.Model.FeaturedActive);
            status.Active = true;
            // The same status object is switched to Active and applied a second time.
            apply.Invoke(featured, new object[] { new PremiumOptionsStatusResult { options = new[] { status } } });
            Assert.True(featured.Model.FeaturedActive);
        }

        [Fact]
        public void AFailedCheckoutShowsTheGenericErrorInsteadOfReadingANullResult()
        {
            var host = OpenCheckout();
            var checkout = Fragment<CheckoutFragment>(host);
            var show = typeof(CheckoutFragment).GetMethod("ShowCheckoutResult", BindingFlags.NonPublic | BindingFlags.Instance);
            // Reflection wraps the thrown exception, so the one raised in ShowGenericError is its
            // InnerException.
            var e = Assert.ThrowsAny<Exception>(() => show.Invoke(checkout, new object[] { null })).InnerException;
            App.AssertHiddenString(e);
            Assert.Contains("ShowGenericError", e.ToString());
            // errorText ends up visible even though the call threw.
            Assert.Equal(Android.Views.ViewStates.Visible, host.FindViewById<TextView>(Resource.Id.errorText).Visibility);
        }
    
        [Fact]
        public void TheOwnersEditRunsTheWizardOnTheListingItLoads()
        {
            OpenDetailsFromResults(42);
            // Edit on the details screen opens UserItemsActivity, which hosts the listing wizard.
            AndroidHost.Act(() => AndroidHost.CurrentActivity.FindViewById<Button>(Resource.Id.btnEdit).PerformClick());
            var edit = Assert.IsType<UserItemsActivity>(AndroidHost.CurrentActivity);
            var wizard = Fragment<AddListingFragment>(edit);
            // GetListing takes the user's token, a hidden string; the listing goes in as it would load.
            var e = AndroidHost.Exceptions[AndroidHost.Exceptions.Count - 1];
            App.AssertHiddenString(e);
            Assert.Contains("AddListingFragment.LoadListing", e.ToString());
            // EditListing receives the definition that a successful load would return.
            var load = typeof(AddListingFragment).GetMethod("EditListing", BindingFlags.NonPublic | BindingFlags.Instance);
            AndroidHost.Act(() => load.Invoke(wizard, new object[] { new ListingDefinition { PKID = 42, SectionId = 2, CategoryId = 12, Title = "Red car" } }));
            var details = Assert.IsType<AddListingGetDetailsFragment>(wizard.ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout));
            var model = (AddListingViewModel)details.GetModel();
            // The wizard has moved to its details step in editing mode, carrying the listing's id
            // and title.
            Assert.True(model.IsEditing);
            Assert.Equal((42L, "Red car"), (model.PKID, model.Title));
            Assert.Contains("Red car", AndroidHost.DumpScreen());
        }

        // The loaded listing, as GetItemDetail would hand it to the details screen.
        static ItemDetail Loaded(ItemDetailsActivity details) =>
            ((ItemDetailsViewModel)typeof(ItemDetailsFragment).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Fragment<ItemDetailsFragment>(details))).ItemDetails;

        [Fact]
        public void TheSellerOpensTheSellersListingsWhoseSearchGetsToSearchListings()
        {
            var (_, details) = OpenDetailsFromResults(42);
            // The seller name is set on the loaded detail before the tap, and the new search must
            // carry it as its filter.
            Loaded(details).Seller = "bob";
            AndroidHost.Act(() => details.FindViewById<Button>(Resource.Id.seller).PerformClick());
            var seller = Assert.IsType<ButtonActionDetails>(AndroidHost.CurrentActivity);
            var listings = Assert.IsType<ListingsFragment>(seller.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Equal("bob", listings.ViewModel.PageFilters.Seller);
            // The test takes the last exception whose trace passes SearchListings, since other
            // exceptions may be recorded after it.
            var e = AndroidHost.Exceptions.Last(x => x.ToString().Contains("at MarketplaceClient.SearchListings"));
            App.AssertHiddenString(e);
            // Its Filters open the filter drawer on the seller's search.
            AndroidHost.Act(() => seller.FindViewById<Button>(Resource.Id.listings_filter_button).PerformClick());
            // The drawer works on the same PageFilters object as the seller's listings, not a
            // copy.
            Assert.Same(listings.ViewModel.PageFilters, seller.Filters);
            Assert.True(seller.FindViewById<AndroidX.DrawerLayout.Widget.DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(AndroidX.Core.View.GravityCompat.End));
        }

        [Fact]
        public void ATopUpLeftUnpaidLeavesTheOptionUnboughtAndAPaidOneBuysIt()
        {
            OpenDetailsFromResults(42);
            AndroidHost.Act(() => AndroidHost.SelectOptionsItem(Resource.Id.ExtraDetailsPremiumActivity));
            var premium = Assert.IsType<ExtraDetailsPremiumActivity>(AndroidHost.CurrentActivity);
            // The cost leaves 5 to top up, as GetPremiumCost would answer.
            Fragment<FeaturedFragment>(premium).Model.ToPay = 5;
            AndroidHost.Act(() => premium.FindViewById<Button>(Resource.Id.OkButton).PerformClick());
            var pay = Assert.IsType<PaymentActivity>(AndroidHost.CurrentActivity);
            // The default Drop-in answer cancels, which returns to the premium screen with
            // FeaturedFragment.OnActivityResult absent from the dump.
            StartDropIn(pay, Fragment<PaymentFragment>(pay));
            Assert.Same(premium, AndroidHost.CurrentActivity);
            Assert.DoesNotContain("FeaturedFragment.OnActivityResult", AndroidHost.DumpScreen());

            // Paid: the payment screen answers Ok as it does once PayWithBraintree succeeds.
            AndroidHost.Act(() => premium.FindViewById<Button>(Resource.Id.OkButton).PerformClick());
            pay = Assert.IsType<PaymentActivity>(AndroidHost.CurrentActivity);
            // An Ok result sends the featured page on to UpgradeFeatured, whose token lookup then
            // throws.
            AndroidHost.Act(() => { pay.SetResult(Result.Ok); pay.Finish(); });
            var e = AndroidHost.Exceptions[AndroidHost.Exceptions.Count - 1];
            App.AssertHiddenString(e);
            Assert.Contains("FeaturedFragment.OnActivityResult", e.ToString());
            Assert.Contains("FeaturedFragment.UpgradeFeatured", e.ToString());
        }

        // A listing that can be bought, shown as its load would show it; Buy now opens its checkout.
        static CheckoutActivity OpenCheckout()
        {
            var (_, details) = OpenDetailsFromResults(42);
            // IsBuyNow is set on the loaded detail, and RefreshItem redraws the screen from it so
            // that Buy now shows.
            var loaded = Loaded(details);
            loaded.IsBuyNow = true;
            loaded.Title = "Red car";
            var refresh = typeof(ItemDetailsFragment).GetMethod("RefreshItem", BindingFlags.NonPublic | BindingFlags.Instance);
            AndroidHost.Act(() => refresh.Invoke(Fragment<ItemDetailsFragment>(details), new object[] { false, false }));
            var buy = details.FindViewById<Button>(Resource.Id.btnBuyNow);
            Assert.Equal(Android.Views.ViewStates.Visible, buy.Visibility);
            AndroidHost.Act(() => buy.PerformClick());
            return Assert.IsType<CheckoutActivity>(AndroidHost.CurrentActivity);
        }

        [Fact]
        public void BuyNowOpensTheCheckoutWhoseLoadAsksForTheUsersTokenAndCancelCloses()
        {
            var checkout = OpenCheckout();
            var e = AndroidHost.Exceptions[AndroidHost.Exceptions.Count - 1];
            App.AssertHiddenString(e);
            // The checkout load asks for the token and throws.
            Assert.Contains("CheckoutFragment.LoadModel", e.ToString());
            Assert.Null(AndroidHost.CurrentDialog);    // the failed load leaves no spinner
            AndroidHost.Act(() => checkout.FindViewById<Button>(Resource.Id.cancelButton).PerformClick());
            // Cancel closes the checkout and returns to the details screen.
            Assert.True(checkout.IsFinishing);
            Assert.IsType<ItemDetailsActivity>(AndroidHost.CurrentActivity);
        }

        [Fact]
        public void CancellingThePaymentCheckOpensMyListingsOnItsTab()
        {
            var checkout = OpenCheckout();
            // paypalCheckCancel ends the checkout and opens My listings in ShowAll, whose
            // RefreshPages produced the last exception.
            AndroidHost.Act(() => checkout.FindViewById<Button>(Resource.Id.paypalCheckCancel).PerformClick());
            Assert.True(checkout.IsFinishing);
            var mine = Assert.IsType<UserItemsActivity>(AndroidHost.CurrentActivity);
            Assert.Equal(MyListingsViewMode.ShowAll, Fragment<MyListingsFragment>(mine).Model.CurrentViewMode);
            Assert.Contains("MyListingsFragment.RefreshPages", AndroidHost.Exceptions[AndroidHost.Exceptions.Count - 1].ToString());
        }
}
}
