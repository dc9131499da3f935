/*
 * Checks how AddListingViewModel converts to and from the ListingDefinition it sends: which fields
 * survive a round trip, how the description is tidied and clipped, how the default photo maps to
 * the Main flag, and where Init stops. RoundTrip is the shared helper. It converts with
 * ToListingDefinition(false) and loads the result into a fresh view model, so any field the two
 * conversions disagree on shows up as a changed value.
 */
using System;
using System.Linq;
using mp.Core.ViewModels;
using ObbeRex;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class AddListingViewModelTests
    {
        /// <summary>
        /// Loading into a new instance means nothing can carry over from the source object; only
        /// what the definition holds is compared.
        /// </summary>
        static AddListingViewModel RoundTrip(AddListingViewModel vm)
        {
            var back = new AddListingViewModel();
            back.FromListingDefinition(vm.ToListingDefinition(false));
            return back;
        }

        [Fact]
        public void WizardStepMaxKeepsTheFurthestStepReached()
        {
            var vm = new AddListingViewModel();
            vm.WizardStep = AddListingStep.GetPhotos;
            vm.WizardStep = AddListingStep.GetCategory;
            // Going back from GetPhotos to GetCategory lowers WizardStep but leaves WizardStepMax
            // at GetPhotos.
            Assert.Equal((AddListingStep.GetCategory, AddListingStep.GetPhotos), (vm.WizardStep, vm.WizardStepMax));
        }

        [Fact]
        public void ListingFieldsSurviveTheWireDefinition()
        {
            var car = new AddListingViewModel { PKID = 9, SectionId = 2, CategoryId = 181, Title = " Focus ", ContactTel = "21000000", Price = 4500, Condition = ItemCondition.Used, LocalityId = 70, PriceSuffix = PriceLabels.PerMonth, PaidListingType = EDMPaidListingType.Property, CompanyProfileId = 4, AssignedUserOrGroup = 5, VehicleMake = "Ford", VehicleModel = "Focus", Fuel = 1, Transmission = 2, Doors = 5, Imported = 1, RegYear = 2015, EngineSize = 1600, Mileage = 90000 };
            var d = car.ToListingDefinition(false);
            // The title " Focus " comes out as "Focus", so the conversion trims it. PriceSuffix
            // PerMonth arrives as EPriceLabel.PerMonth, and AssignedUserOrGroup arrives as
            // AssignedUserOrGroupId.
            Assert.Equal((2L, 181L, "Focus", "21000000", 70L, 5L, EPriceLabel.PerMonth, 1600), (d.SectionId, d.CategoryId, d.Title, d.ContactTel, d.LocalityId, d.AssignedUserOrGroupId, d.PriceLabel, d.EngineSize));
            var back = RoundTrip(car);
            Assert.Equal((9L, 4500d, ItemCondition.Used, PriceLabels.PerMonth, EDMPaidListingType.Property, 4L, 5L), (back.PKID, back.Price, back.Condition, back.PriceSuffix, back.PaidListingType, back.CompanyProfileId, back.AssignedUserOrGroup));
            Assert.Equal(("Ford", "Focus", 1, 2, 5, 1, 2015, 1600, 90000), (back.VehicleMake, back.VehicleModel, back.Fuel, back.Transmission, back.Doors, back.Imported, back.RegYear, back.EngineSize, back.Mileage));

            // A view model with no engine size set reads back EngineSize -1. The property fields,
            // including GardenOrYard at 0, come back unchanged.
            var flat = RoundTrip(new AddListingViewModel { SectionId = 3, PropertyType = 4, Pool = 1, GardenOrYard = 0, FinishLevel = 2, Bedrooms = 3 });
            Assert.Equal((4, 1, 0, 2, 3, -1), (flat.PropertyType, flat.Pool, flat.GardenOrYard, flat.FinishLevel, flat.Bedrooms, flat.EngineSize));
        }

        [Fact]
        public void DescriptionIsClippedAndTidiedAndANullOneReadsAsEmpty()
        {
            var vm = new AddListingViewModel { Description = "Good  \t bike\r\n\r\nhardly   used" };
            // Runs of spaces and tabs collapse to one space, and the blank line between the two
            // parts becomes a single newline.
            Assert.Equal("Good bike\nhardly used", vm.ToListingDefinition(false).Description);
            vm.Description = new string('x', AddListingViewModel.MaxDescriptionLength + 10);
            Assert.Equal(AddListingViewModel.MaxDescriptionLength, vm.ToListingDefinition(false).Description.Length);

            // A null description in the definition is loaded as an empty string rather than null.
            vm.FromListingDefinition(new ListingDefinition { Description = null });
            Assert.Equal("", vm.Description);
        }

        [Fact]
        public void DefaultPhotoIsTheMainImageByItsPlaceInTheList()
        {
            var vm = new AddListingViewModel { DefaultPhoto = 1 };
            vm.Images.Add(new ImageDataModel { url = "http://cdn/a.jpg", onserver = true });
            vm.Images.Add(new ImageDataModel { path = "/sdcard/b.jpg" });
            var sent = vm.ToListingDefinition(false).Images.Select(i => (i[0].Url, i[0].Main)).ToArray();
            // DefaultPhoto 1 is an index into Images, so only the second image goes out with Main
            // true. A server url and a local path are both sent as Url.
            Assert.Equal(new[] { ("http://cdn/a.jpg", false), ("/sdcard/b.jpg", true) }, sent);

            // The null group and the group whose image has an empty Url are dropped. The Main
            // image therefore lands at index 0, and DefaultPhoto becomes 0.
            var def = new ListingDefinition { Images = new[] { null, new[] { new Image { Url = "" } }, new[] { new Image { Url = "http://cdn/c.jpg", Main = true } } } };
            vm.FromListingDefinition(def);
            Assert.Equal((1, 0, "http://cdn/c.jpg"), (vm.Images.Count, vm.DefaultPhoto, vm.Images[0].url));
            vm.FromListingDefinition(new ListingDefinition { Images = new[] { new[] { new Image { Url = "http://cdn/d.jpg" } } } });
            // When no image is marked Main, DefaultPhoto is -1.
            Assert.Equal(-1, vm.DefaultPhoto);
        }

        [Fact]
        public void InitAsksForTheListingPricingUpToTheHiddenAddress()
        {
            // Init must fail at the pricing request: the exception comes from StringLookup and its
            // trace passes through GetListingPricing.
            App.Start();
            var vm = new AddListingViewModel { PKID = 9, SectionId = 3 };
            var store = ServiceLocator.Store;
            var e = Assert.ThrowsAny<Exception>(() => vm.Init(store.FetchPage("", 0), store.FetchByCode("", 0), store.FetchById(0)).GetAwaiter().GetResult());
            App.AssertHiddenString(e);
            Assert.Contains("GetListingPricing", e.ToString());
        }
    }
}
