/*
 * Drives the add-listing wizard through the Android host. OpenWizard loads a cache with one
 * section and one category into ServiceLocator.Api and taps the drawer. Each test then taps rows
 * and buttons and reads the wizard's current step from wizardLayout through Step. It checks the
 * screen dump, the step's model or the last recorded exception. Steps that tapping cannot reach
 * are put in with PutStep, which also sets the wizard's private currentWizardFragment, and private
 * handlers are called by reflection as a finished load would call them. Several flows stop where
 * the code reaches the user's token, and that stop is checked with App.AssertHiddenString.
 */
using System.Linq;
using Android.App;
using Android.Widget;
using mp.Core.Models;
using mp.Core.ViewModels;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class AddListingWizardTests
    {
        // The app's cache holds one section with one category; the wizard opens from the drawer.
        static AddListingFragment OpenWizard()
        {
            var main = App.Main();
            // The cast holds only if App.Main left a PageLoader in ServiceLocator.Api.
            // ExecuteAsync gets the serialized cache from Saved, and the test fails before the
            // drawer is touched unless it returns 1.
            Assert.Equal(1, App.Await(((PageLoader)ServiceLocator.Api).ExecuteAsync(null, Saved())));
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_add_listing));
            // The drawer item starts UserItemsActivity. The wizard is the fragment placed in that
            // activity's content root, Android.Resource.Id.Content.
            var host = Assert.IsType<UserItemsActivity>(AndroidHost.CurrentActivity);
            return Assert.IsType<AddListingFragment>(host.SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content));
        }

        /// <summary>
        /// Fills the section map, list and section-to-categories map together with the category map
        /// and list, so each lookup finds section 2 "Vehicles" holding category 12 "Cars". The fuel
        /// entry "Diesel" with id 2 is what the fuel bar's picker lists in the option-bar test.
        /// </summary>
        static string Saved()
        {
            var saved = new Cache(null);
            saved.m_SectionMap.Add(2, new Section { Id = 2, Name = "Vehicles" });
            saved.m_SectionList.Add(2);
            saved.m_CategoryMap.Add(12, new Category { Id = 12, SectionId = 2, Name = "Cars" });
            saved.m_CategoryList.Add(12);
            saved.m_SectionToCategoriesMap.Add(2, new System.Collections.Generic.List<long> { 12 });
            saved.m_Fuel.Add(new StringId("Diesel", 2));
            return saved.Serialize();
        }

        /// <summary>
        /// Fails with the type it found when the step in wizardLayout is not T, and otherwise
        /// returns that step typed.
        /// </summary>
        static T Step<T>(AddListingFragment wizard) => Assert.IsType<T>(wizard.ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout));

        /// <summary>
        /// GetChildAt(row) needs the row to be laid out already. The item id comes from the
        /// adapter, so a click handler that reads the id sees the real one.
        /// </summary>
        static void TapRow(AddListingFragment wizard, int listId, int row) => AndroidHost.Act(() =>
        {
            var list = wizard.View.FindViewById<ListView>(listId);
            list.PerformItemClick(list.GetChildAt(row), row, list.Adapter.GetItemId(row));
        });

        [Fact]
        public void TheDrawerOpensTheWizardOnTheSectionStepListingTheSections()
        {
            var wizard = OpenWizard();
            Step<AddListingGetSectionFragment>(wizard);
            // "Vehicles" on screen is the section from Saved, listed by the first step.
            Assert.Contains("Vehicles", AndroidHost.DumpScreen());
            // Its token load asks for the user's token, a hidden string.
            var e = AndroidHost.Exceptions.Last(x => x.ToString().Contains("AddListingFragment.OnTokenAcquired"));
            App.AssertHiddenString(e);
        }

        // The first load restores the app's cache as a real load leaves it: a new cache in place.
        class FirstLoad : PageLoader, IRemoteClient
        {
            /// <summary>
            /// The base loader gets null.
            /// </summary>
            public FirstLoad() : base(null) { }
            /// <summary>
            /// Whatever request arrives, the explicit interface method answers with Saved's cache
            /// through PageLoader's own ExecuteAsync, so the wizard's first load fills the same
            /// section OpenWizard would.
            /// </summary>
            System.Threading.Tasks.Task<int> IRemoteClient.ExecuteAsync(ApiOptions options, string request) => ExecuteAsync(options, Saved());
        }

        [Fact]
        public void OnAFirstLoadTheSectionStepListsTheSectionsTheLoadBrought()
        {
            var main = App.Main();
            // The loader App.Main set up is kept and put back in finally, so a failing assert does
            // not leave FirstLoad in place for later tests.
            var api = ServiceLocator.Api;
            ServiceLocator.Api = new FirstLoad();
            try
            {
                // Unlike OpenWizard, nothing is loaded before this tap, so the section list is
                // filled by the load the drawer tap itself triggers.
                Assert.True(App.TapDrawerItem(main, Resource.Id.nav_add_listing));
                Assert.Contains("Vehicles", AndroidHost.DumpScreen());
            }
            finally
            {
                ServiceLocator.Api = api;
            }
        }

        [Fact]
        public void ChoosingASectionThenACategoryMovesOnWithTheChoiceInTheModel()
        {
            var wizard = OpenWizard();
            // Row 0 is section 2, the only section in Saved, so the category step's model must
            // carry SectionId 2.
            TapRow(wizard, Resource.Id.sectionsListView, 0);
            var category = Step<AddListingGetCategoryFragment>(wizard);
            Assert.Equal(2L, ((AddListingViewModel)category.GetModel()).SectionId);
            Assert.Contains("Cars", AndroidHost.DumpScreen());
            // Row 0 of the categories is category 12. The step after it is read only through
            // IWizardFragment, so this test checks the two ids in its model and does not fix which
            // step comes next.
            TapRow(wizard, Resource.Id.categoriesListView, 0);
            var next = (IWizardFragment)wizard.ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout);
            Assert.Equal((2L, 12L), (((AddListingViewModel)next.GetModel()).SectionId, ((AddListingViewModel)next.GetModel()).CategoryId));
        }

        [Fact]
        public void TheDetailsFormSendsItsListingForTheServersCheckUpToAHiddenString()
        {
            var wizard = OpenWizard();
            TapRow(wizard, Resource.Id.sectionsListView, 0);
            TapRow(wizard, Resource.Id.categoriesListView, 0);
            // After the category the wizard is on pricing (see the pricing test), and Next there
            // opens the details form, which shows the category name quoted.
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnNext).PerformClick());
            var details = Step<AddListingGetDetailsFragment>(wizard);
            Assert.Contains("\"Cars\"", AndroidHost.DumpScreen());

            // Next sends the form's listing definition to ValidateListing with the user's token.
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnNext).PerformClick());
            var screen = AndroidHost.DumpScreen();
            // The dump carries the path from finalNextClicked into AuthorizationProvider.Get.
            // Because the submit stops at the token, the wizard does not move on: the very same
            // details instance is still in wizardLayout.
            Assert.Contains("AddListingGetDetailsFragment.finalNextClicked", screen);
            Assert.Contains("AuthorizationProvider.Get", screen);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Same(details, Step<AddListingGetDetailsFragment>(wizard));
        }

        [Fact]
        public void AnOptionBarOpensThePickerOfItsCacheListWhoseChoiceGoesBackUpToTheHiddenKey()
        {
            var wizard = OpenWizard();
            // Jumping straight to details with section 2 and category 12 brings up the fuel bar
            // without running the pricing step's load.
            PutStep(wizard, new AddListingGetDetailsFragment(), new AddListingViewModel { SectionId = 2, CategoryId = 12 });
            AndroidHost.Act(() => wizard.View.FindViewById(Resource.Id.fuelBar).PerformClick());
            // The bar opens SelectListActivity over the cache's fuel list, so "Diesel" from Saved
            // is its only row.
            var picker = Assert.IsType<SelectListActivity>(AndroidHost.CurrentActivity);
            var list = picker.FindViewById<ListView>(Resource.Id.listvwpropvalues);
            Assert.Contains("\"Diesel\"", AndroidHost.DumpScreen());
            // Row 0 is clicked with id 2, Diesel's id in Saved, so OnSelected receives the real
            // key. The path it then takes is checked through the last recorded exception.
            AndroidHost.Act(() => list.PerformItemClick(list.GetChildAt(0), 0, 2));
            Assert.Contains("SelectListActivity.OnSelected", AndroidHost.Exceptions.Last().ToString());
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
        }

        [Fact]
        public void TheServersErrorsOnTheFormShowAboveItOnceItWasSubmitted()
        {
            var wizard = OpenWizard();
            PutStep(wizard, new AddListingGetDetailsFragment(), new AddListingViewModel { SectionId = 2, CategoryId = 12 });
            var details = Step<AddListingGetDetailsFragment>(wizard);
            // ValidateListing answers after the user's token, a hidden string; its answer is handed on as the check does.
            var rejected = new ValidateResults();
            rejected.Add(new ValidateResult { Error = "Choose a locality" });
            // ShowValidateResults is private and is reached by reflection. It returns false for
            // this rejected result both before and after a submit.
            var show = typeof(AddListingGetDetailsFragment).GetMethod("ShowValidateResults", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.False((bool)show.Invoke(details, new object[] { rejected }));
            // Before any submit the same rejection leaves tvMessages gone. Only after Next has run
            // finalNextClicked does the call write the error as "* Choose a locality" and make the
            // view visible.
            Assert.Equal(Android.Views.ViewStates.Gone, wizard.View.FindViewById(Resource.Id.tvMessages).Visibility);
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnNext).PerformClick());
            Assert.Contains("AddListingGetDetailsFragment.finalNextClicked", AndroidHost.Exceptions.Last().ToString());
            Assert.False((bool)show.Invoke(details, new object[] { rejected }));
            Assert.Equal("* Choose a locality", wizard.View.FindViewById<TextView>(Resource.Id.tvMessages).Text);
            Assert.Equal(Android.Views.ViewStates.Visible, wizard.View.FindViewById(Resource.Id.tvMessages).Visibility);
        }

        [Fact]
        public void ThePricingStepFollowsTheCategoryAndLoadsThePricingUpToTheHiddenToken()
        {
            var wizard = OpenWizard();
            TapRow(wizard, Resource.Id.sectionsListView, 0);
            TapRow(wizard, Resource.Id.categoriesListView, 0);
            var pricing = Step<AddListingGetPricingFragment>(wizard);
            // The pricing step's model records GetPricing as its WizardStep, after the section and
            // category taps.
            Assert.Equal(AddListingStep.GetPricing, ((AddListingViewModel)pricing.GetModel()).WizardStep);
            // Its load (the model's Init with the user's token) stops at a hidden string.
            Assert.Contains("AddListingGetPricingFragment.OnTokenAcquired", AndroidHost.DumpScreen());
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
        }

        // Totals draws the server's pricing once the load is done; here it is called as the load would.
        static void Totals(AddListingFragment wizard, ListingPricing pricing)
        {
            // Puts in a pricing step whose model holds the given pricing. Totals changes views, so
            // it is invoked inside Act, by reflection because it is private.
            PutStep(wizard, new AddListingGetPricingFragment(), new AddListingViewModel { Pricing = pricing });
            var step = Step<AddListingGetPricingFragment>(wizard);
            AndroidHost.Act(() => typeof(AddListingGetPricingFragment).GetMethod("Totals", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(step, null));
        }

        [Fact]
        public void TheDiscountLineShowsOnlyWithAnOriginalFeeAndAPositiveDiscount()
        {
            var wizard = OpenWizard();
            // With DiscountFee 5 and no OriginalFee, the discount line stays gone while the coupon
            // line is shown.
            Totals(wizard, new ListingPricing { DiscountFee = 5 });
            Assert.Equal(Android.Views.ViewStates.Gone, wizard.View.FindViewById(Resource.Id.discount_line).Visibility);
            Assert.Equal(Android.Views.ViewStates.Visible, wizard.View.FindViewById(Resource.Id.coupon_line).Visibility);

            // With OriginalFee 20 and DiscountFee 5 the discount line shows, its fee formatted
            // with two decimals as "5.00", and Next reads "Checkout".
            Totals(wizard, new ListingPricing { OriginalFee = 20, DiscountFee = 5 });
            Assert.Equal(Android.Views.ViewStates.Visible, wizard.View.FindViewById(Resource.Id.discount_line).Visibility);
            Assert.Equal("5.00", wizard.View.FindViewById<TextView>(Resource.Id.discountFee).Text);
            Assert.Equal("Checkout", wizard.View.FindViewById<Button>(Resource.Id.btnNext).Text);
        }

        // The photo and create steps follow details the server has accepted; here a step goes in as
        // the wizard puts one, with the model in its arguments.
        static void PutStep(AddListingFragment wizard, AndroidX.Fragment.App.Fragment step, AddListingViewModel model)
        {
            step.Arguments = new Android.OS.Bundle();
            // The model goes in as JSON under the "model" argument, so the step works on its own
            // copy and later changes to the test's object do not reach it.
            step.Arguments.PutString("model", Newtonsoft.Json.JsonConvert.SerializeObject(model));
            AndroidHost.Act(() => wizard.ChildFragmentManager.BeginTransaction().Replace(Resource.Id.wizardLayout, step).Commit());
            // Setting currentWizardFragment by reflection makes the wizard's own Next, Back and
            // Cancel handling treat the put step as current.
            typeof(AddListingFragment).GetField("currentWizardFragment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(wizard, step);
        }

        [Fact]
        public void DeletingTheSelectedPhotoRemovesItAndItsFileAndTheCountMessageFollows()
        {
            var wizard = OpenWizard();
            // The first image is a local temp file and the second is already on the server with
            // only a URL. Two images leave "2 more" needed.
            var file = System.IO.Path.GetTempFileName();
            var model = new AddListingViewModel();
            model.Images.Add(new ImageDataModel { path = file });
            model.Images.Add(new ImageDataModel { url = "http://cdn/b.jpg", onserver = true });
            PutStep(wizard, new AddListingGetPhotosFragment(), model);
            var list = wizard.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.photoslistview);
            Assert.Equal("Please select 2 more pictures to complete this listing", wizard.View.FindViewById<TextView>(Resource.Id.msgMorePicsNeeded).Text);

            // Clicking row 0 selects the local image. Deleting it removes both the entry and its
            // file, and leaves the server image. With one image the message asks for 3 more, so
            // each image taken away raises the count by one.
            AndroidHost.Act(() => list.GetChildAt(0).PerformClick());
            Assert.True(AndroidHost.SelectOptionsItem(Resource.Id.action_deleteicon));
            Assert.False(System.IO.File.Exists(file));
            Assert.Equal("http://cdn/b.jpg", ((AddListingViewModel)Step<AddListingGetPhotosFragment>(wizard).GetModel()).Images.Single().url);
            Assert.Equal("Please select 3 more pictures to complete this listing", wizard.View.FindViewById<TextView>(Resource.Id.msgMorePicsNeeded).Text);

            // With the most photos the message goes; deleting one brings it back, and deleting the
            // last shows the no-photos message.
            model.MaxPhotos = 2;
            PutStep(wizard, new AddListingGetPhotosFragment(), model);
            list = wizard.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.photoslistview);
            Assert.Equal(Android.Views.ViewStates.Gone, wizard.View.FindViewById(Resource.Id.msgMorePicsNeeded).Visibility);
            // After the first delete one image is left and the message returns. Deleting that last
            // one brings up msgNoPics instead.
            AndroidHost.Act(() => list.GetChildAt(0).PerformClick());
            Assert.True(AndroidHost.SelectOptionsItem(Resource.Id.action_deleteicon));
            Assert.Equal(Android.Views.ViewStates.Visible, wizard.View.FindViewById(Resource.Id.msgMorePicsNeeded).Visibility);
            AndroidHost.Act(() => list.GetChildAt(0).PerformClick());
            Assert.True(AndroidHost.SelectOptionsItem(Resource.Id.action_deleteicon));
            Assert.Equal(Android.Views.ViewStates.Visible, wizard.View.FindViewById(Resource.Id.msgNoPics).Visibility);
        }

        [Fact]
        public void ThePhotoStepExplainsTheCameraPermissionAndARefusalClosesItsMenu()
        {
            var wizard = OpenWizard();
            PutStep(wizard, new AddListingGetPhotosFragment(), new AddListingViewModel { SectionId = 2, CategoryId = 12 });
            var camera = wizard.View.FindViewById(Resource.Id.fabCamera);
            // fabViewPhoto opens the photo menu. With no photos yet its camera button is visible.
            AndroidHost.Act(() => wizard.View.FindViewById(Resource.Id.fabViewPhoto).PerformClick());
            Assert.Contains("No photos yet", AndroidHost.DumpScreen());
            Assert.Equal(Android.Views.ViewStates.Visible, camera.Visibility);
            // Tapping the camera first shows the explanation of why the camera is needed, before
            // any system request.
            AndroidHost.Act(() => camera.PerformClick());
            Assert.Contains("To take photos for your listing the app needs the camera", AndroidHost.DumpScreen());

            // The system answers the request with a refusal: the menu closes and no camera opens.
            AndroidHost.Act(() => wizard.Activity.OnRequestPermissionsResult(1, new[] { Android.Manifest.Permission.Camera }, new[] { Android.Content.PM.Permission.Denied }));
            Assert.Equal(Android.Views.ViewStates.Gone, camera.Visibility);
            Assert.Empty(AndroidHost.OutsideIntents);
        }

        [Fact]
        public void APickedPhotoIsFittedToTheListingsSizeAddedAndTurnedAndLeavesNoItemsOnTheCreateStepsMenu()
        {
            var wizard = OpenWizard();
            // The photo is a real 1600x1200 JPEG. notes.jpg has a photo's extension but text
            // content, to test the failure path.
            var folder = Application.Context.GetExternalFilesDir(null);
            using (var image = new SkiaSharp.SKBitmap(1600, 1200))
            using (var file = System.IO.File.Create(System.IO.Path.Combine(folder.AbsolutePath, "car.jpg")))
                image.Encode(file, SkiaSharp.SKEncodedImageFormat.Jpeg, 90);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder.AbsolutePath, "notes.jpg"), "not a photo");
            PutStep(wizard, new AddListingGetPhotosFragment(), new AddListingViewModel { SectionId = 2, CategoryId = 12, WizardStep = AddListingStep.GetPhotos });
            var step = Step<AddListingGetPhotosFragment>(wizard);
            var model = (AddListingViewModel)step.GetModel();
            // The photo step's model sets an 800x800 limit for this section and category.
            Assert.Equal((800, 800), (model.MaxWidth, model.MaxHeight));

            // + then Add file (the files permission explained and granted once); the system's picker answers with the file.
            void Pick(string name)
            {
                AndroidHost.Act(() => wizard.View.FindViewById(Resource.Id.fabViewPhoto).PerformClick());
                AndroidHost.Act(() => wizard.View.FindViewById(Resource.Id.fabAddFile).PerformClick());
                // The files permission is explained only on the first pick, so the dialog is
                // confirmed only when one is showing.
                if (AndroidHost.CurrentDialog != null)
                    AndroidHost.Act(() => AndroidHost.CurrentDialog.FindViewById(Android.Resource.Id.Button1).PerformClick());
                Assert.Equal(Android.Content.Intent.ActionGetContent, AndroidHost.OutsideIntents.Last().Action);
                // The system picker is answered directly: request code 1, Ok, and a file URI in
                // the external files folder.
                AndroidHost.Act(() => step.OnActivityResult(1, (int)Result.Ok, new Android.Content.Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(folder, name)))));
            }
            // Reads back the encoded format and pixel size of what the step wrote, without
            // decoding the whole image.
            static (SkiaSharp.SKEncodedImageFormat, int, int) Written(string path)
            {
                using var codec = SkiaSharp.SKCodec.Create(path);
                return (codec.EncodedFormat, codec.Info.Width, codec.Info.Height);
            }
            // The text file cannot be decoded: a toast says the photo could not be added, and the
            // model stays empty.
            Pick("notes.jpg");
            Assert.Equal("The photo could not be added", AndroidHost.Toasts.Last());
            Assert.Empty(model.Images);

            Pick("car.jpg");
            var photo = Assert.Single(model.Images);
            var list = wizard.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.photoslistview);
            Assert.Equal(1, list.ChildCount);
            // 1600x1200 fitted into 800x800 keeps its ratio: the scale is min(800/1600, 800/1200)
            // = 0.5, giving 800x600, and the file is written back as JPEG.
            Assert.Equal((SkiaSharp.SKEncodedImageFormat.Jpeg, 800, 600), Written(photo.path));

            AndroidHost.Act(() => list.GetChildAt(0).PerformClick());
            // Rotating the selected photo rewrites the same path with width and height swapped,
            // 800x600 becoming 600x800.
            AndroidHost.Act(() => AndroidHost.SelectOptionsItem(Resource.Id.action_rotateticon));
            Assert.Equal((SkiaSharp.SKEncodedImageFormat.Jpeg, 600, 800), Written(photo.path));

            // Next leaves the photo step: the create step's menu holds none of its items.
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnNext).PerformClick());
            Step<AddListingCreateFragment>(wizard);
            // Once Next has left the photo step, its rotate item is no longer in the options menu,
            // so the create step does not inherit it.
            Assert.Null(AndroidHost.OptionsMenu.FindItem(Resource.Id.action_rotateticon));
        }

        [Fact]
        public void BackReturnsToTheStepBefore()
        {
            var wizard = OpenWizard();
            TapRow(wizard, Resource.Id.sectionsListView, 0);
            Step<AddListingGetCategoryFragment>(wizard);
            // The wizard's Back button goes from the category step back to the section step.
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnBack).PerformClick());
            Step<AddListingGetSectionFragment>(wizard);

            // The system Back does the same; on the first step it closes the wizard.
            TapRow(wizard, Resource.Id.sectionsListView, 0);
            // The system Back after a second section tap also returns to the section step. The
            // host is captured before the next press, which finishes it because there is no
            // earlier step.
            AndroidHost.PressBack();
            Step<AddListingGetSectionFragment>(wizard);
            var host = wizard.Activity;
            AndroidHost.PressBack();
            Assert.True(host.IsFinishing);
        }

        [Fact]
        public void TheWizardRunsInItsOwnActivityWhoseCancelReturnsToTheMainScreen()
        {
            var wizard = OpenWizard();
            PutStep(wizard, new AddListingGetDetailsFragment(), new AddListingViewModel { SectionId = 2, CategoryId = 12, WizardStep = AddListingStep.GetDetails });
            var host = wizard.Activity;
            // Cancel on the details step finishes the wizard's own activity. MainActivity is then
            // current and still running.
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnCancel).PerformClick());
            Assert.True(host.IsFinishing);
            Assert.False(Assert.IsType<MainActivity>(AndroidHost.CurrentActivity).IsFinishing);
        }

        [Fact]
        public void WhereTheModelRequiresItTheSellerTypeStepFollowsThePricingAndItsChoiceGoesIntoTheModel()
        {
            var wizard = OpenWizard();
            // The requirement comes with the pricing step's load, after the user's token (a hidden string).
            PutStep(wizard, new AddListingGetPricingFragment(), new AddListingViewModel { SectionId = 3, WizardStep = AddListingStep.GetPricing, PropertySellerTypeRequired = true });
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnNext).PerformClick());
            Assert.IsType<PropertySellerTypeFragment>(wizard.ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout));
            // Back goes to the pricing it followed, and Next to the seller type again.
            AndroidHost.Act(() => AndroidHost.CurrentActivity.OnBackPressed());
            Assert.IsType<AddListingGetPricingFragment>(wizard.ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout));
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnNext).PerformClick());
            var sellerType = Assert.IsType<PropertySellerTypeFragment>(wizard.ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout));
            // Choosing Owner and continuing moves on to details, whose model carries
            // EPropertySellerType.Owner.
            AndroidHost.Act(() => sellerType.View.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttonowner).Checked = true);
            AndroidHost.Act(() => sellerType.View.FindViewById<Button>(Resource.Id.propertysellertype_buttoncontinue).PerformClick());
            Assert.Equal(EPropertySellerType.Owner, ((AddListingViewModel)Step<AddListingGetDetailsFragment>(wizard).GetModel()).PropertySellerType);
        }

        [Fact]
        public void TheSellerTypeOfAListingBeingEditedIsReadAndSavedUpToTheHiddenToken()
        {
            App.Start();
            // The edit activity reads the listing to edit from this static field, so it is set
            // before launch and cleared in finally to keep it from leaking into other tests.
            mp.PropertyEdit.MainActivity.m_PropertyFromMyListings = new ListItemModel { PKID = 7 };
            try
            {
                var edit = AndroidHost.Launch<mp.PropertyEdit.MainActivity>();
                // On launch the seller-type screen loads the listing's current type, which stops
                // at OnTokenAcquired.
                Assert.Contains("PropertySellerTypeFragment.OnTokenAcquired", AndroidHost.DumpScreen());
                AndroidHost.Act(() => edit.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttonowner).Checked = true);
                AndroidHost.Act(() => edit.FindViewById<Button>(Resource.Id.propertysellertype_buttoncontinue).PerformClick());
                // Continue tries to save the chosen type and stops at the token. The edit activity
                // stays open instead of finishing.
                Assert.Contains("PropertySellerTypeFragment.OnContinue", AndroidHost.DumpScreen());
                App.AssertHiddenString(AndroidHost.Exceptions.Last());
                Assert.False(edit.IsFinishing);
            }
            finally
            {
                mp.PropertyEdit.MainActivity.m_PropertyFromMyListings = null;
            }
        }

        [Fact]
        public void TheCreateStepUploadsUpToTheHiddenTokenAndItsResultBroadcastShowsTheListingDone()
        {
            var wizard = OpenWizard();
            PutStep(wizard, new AddListingCreateFragment(), new AddListingViewModel { SectionId = 2, CategoryId = 12, Title = "Bike" });
            // Putting in the create step starts the upload at once and shows the waiting message.
            Assert.Contains("AddListingCreateFragment.StartNewListingCreation", AndroidHost.DumpScreen());
            Assert.Contains("\"Working on your listing\"", AndroidHost.DumpScreen());

            // The upload's result comes back as its broadcast: the listing is done and announced.
            long created = 0;
            // A Probe listens for the item-created announcement and stores its listing id, or -1
            // if the extra is missing.
            var announced = new Android.Content.IntentFilter(BroadcastIntents.ItemCreatedAction);
            AndroidHost.Act(() =>
            {
                AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(wizard.Activity).RegisterReceiver(new Probe(i => created = i.GetLongExtra(BroadcastIntents.ListingIdExtra, -1)), announced);
                // The result broadcast carries thread id 200 and a JSON answer marked Success with
                // PKID 55. The step turns that answer into the announcement, so created becomes
                // 55.
                var result = new Android.Content.Intent(BroadcastIntents.CreateListingResultAction);
                result.PutExtra(BroadcastIntents.ThreadIdExtra, 200);
                result.PutExtra(BroadcastIntents.CommentDataExtra, "{\"Success\":true,\"PKID\":55}");
                AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(wizard.Activity).SendBroadcast(result);
            });
            Assert.Equal(55, created);
            Assert.Contains("\"Your listing is done\"", AndroidHost.DumpScreen());
            // Done opens ItemDetailsActivity with the new id 55 as its "itemid" extra.
            AndroidHost.Act(() => wizard.View.FindViewById<Button>(Resource.Id.btnDone).PerformClick());
            Assert.IsType<ItemDetailsActivity>(AndroidHost.CurrentActivity);
            Assert.Equal(55, AndroidHost.CurrentActivity.Intent.GetLongExtra("itemid", -1));
        }

        [Fact]
        public void TheCreateStepsBackReturnsToThePhotosAndItsCancelClosesTheWizard()
        {
            var wizard = OpenWizard();
            var model = new AddListingViewModel { SectionId = 2, CategoryId = 12, WizardStep = AddListingStep.Create };
            PutStep(wizard, new AddListingCreateFragment(), model);
            // Back on the create step returns to the photo step rather than closing the wizard.
            AndroidHost.Act(() => Step<AddListingCreateFragment>(wizard).View.FindViewById<Button>(Resource.Id.btnBack).PerformClick());
            Step<AddListingGetPhotosFragment>(wizard);

            // The create step is put back with the same model so that its Cancel is tested on its
            // own. Cancel finishes the wizard's host activity.
            PutStep(wizard, new AddListingCreateFragment(), model);
            var host = wizard.Activity;
            AndroidHost.Act(() => Step<AddListingCreateFragment>(wizard).View.FindViewById<Button>(Resource.Id.btnCancel).PerformClick());
            Assert.True(host.IsFinishing);
        }

        class Probe : Android.Content.BroadcastReceiver
        {
            /// <summary>
            /// Forwards every intent it receives to the callback the test supplies.
            /// </summary>
            readonly System.Action<Android.Content.Intent> heard;
            public Probe(System.Action<Android.Content.Intent> heard) => this.heard = heard;
            public override void OnReceive(Android.Content.Context context, Android.Content.Intent intent) => heard(intent);
        }
    }
}
