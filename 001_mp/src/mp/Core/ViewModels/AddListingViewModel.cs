using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalmeMex;
using ObbeRex;
using System.Net;

namespace mp.Core.ViewModels
{
    /// <summary>
    /// This class is the view model for the AddEditListingFragment
    /// </summary>
    public class AddListingViewModel
    {
        public static int CurrentVersion = 1;

        #region properties

        /// <summary>
        /// The current version of the listing model. Will change very rarely if ever
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// This will be zero when we are adding a new listing, it will be the database id
        /// when we edit an existing listing
        /// </summary>
        public long PKID { get; set; }

        /// <summary>
        /// The id of the section the listing is for
        /// </summary>
        public long SectionId { get; set; }

        /// <summary>
        /// The id of the category the listing is for
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// The title of the listing
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Max length of the description
        /// </summary>
        public static int MaxDescriptionLength = 3000;

        /// <summary>
        /// The description of the listing
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The seller's contact number for the listing
        /// </summary>
        public string ContactTel { get; set; }

        /// <summary>
        /// The asking price for the item or space
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// Used in instances where you don't want to display the price for the item
        /// </summary>
        public bool DontShowPrice { get; set; }

        /// <summary>
        /// Some listing, e.g homes, you want to place a suffix after the price, i.e €900 e.g Per Month
        /// </summary>
        public PriceLabels PriceSuffix { get; set; }

        /// <summary>
        /// Describes the item's condition
        /// </summary>
        public ItemCondition Condition { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public string VehicleMake { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public string VehicleModel { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int Fuel { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int Transmission { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int Doors { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int Imported { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int RegYear { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int EngineSize { get; set; }

        /// <summary>
        /// For cars
        /// </summary>
        public int Mileage { get; set; }

        /// <summary>
        /// For property
        /// </summary>
        public int PropertyType { get; set; }

        /// <summary>
        /// For property
        /// </summary>
        public int Pool { get; set; }

        /// <summary>
        /// For property
        /// </summary>
        public int GardenOrYard { get; set; }

        /// <summary>
        /// For property
        /// </summary>
        public int FinishLevel { get; set; }

        /// <summary>
        /// For property
        /// </summary>
        public int Bedrooms { get; set; }

        /// <summary>
        /// The id of the location for the listing
        /// </summary>
        public long LocalityId { get; set; }

        /// <summary>
        /// Used to bypass the Text validation. The user has previously validated, but may have revised the
        /// message list. Rather than stop the listing from uploading we allow if validated previously
        /// </summary>
        public bool PreviouslyValidated { get; set; }

        /// <summary>
        /// we allow the seller to remove their contact number. In this instance the listing will be uploaded
        /// without contact info
        /// </summary>
        public bool ContactTelRestricted { get; set; }

        /// <summary>
        /// Can be an empty string if the listing has not yet been through the validation process
        /// </summary>
        public string ContactTelValidated { get; set; }

        /// <summary>
        /// If this is set, then it means that the admin chose to temporarily remove the seller's phone number
        /// on part of the admin action. This value here is the date that the seller can once again allow the phone
        /// number to be uploaded
        /// </summary>
        public string ContactTelRestrictedUntil { get; set; }

        /// <summary>
        /// The images we are going to upload. Will contain a single image in the case of a single image upload
        /// </summary>
        public List<ImageDataModel> Images { get; set; }

        /// <summary>
        /// An image we are currently uploading. This is used for multi-image uploads. Making it separate from
        /// Images allows us to quickly lookup and change the upload state on the image gridview item
        /// </summary>
        public ImageDataModel CurrentUpload { get; set; }

        /// <summary>
        /// The max photos allowed for upload
        /// </summary>
        public int MaxPhotos { get; set; }

        /// <summary>
        /// The max width of the images we are uploading
        /// </summary>
        public int MaxWidth { get; set; }

        /// <summary>
        /// the max height of the images we are uploading
        /// </summary>
        public int MaxHeight { get; set; }

        /// <summary>
        /// The index of the image (in the collection of Images) that has been set as the default listing image.
        /// </summary>
        public int DefaultPhoto { get; set; }

        /// <summary>
        /// Holds the result of a listing create or update
        /// </summary>
        public CreateOrUpdateResult Result { get; set; }

        /// <summary>
        /// Used to check if we have received the result for listing create or update
        /// </summary>
        public bool WorkStarted { get; set; }

        /// <summary>
        /// True when 'WorkStarted' is true and we have received the Result. We have either failed or succeeded
        /// </summary>
        public bool WorkDone { get; set; }

        /// <summary>
        /// True if we managed to create or update the listing
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// True if the user is editing an existing definition
        /// </summary>
        public bool IsEditing { get; set; }

        /// <summary>
        /// Set if the user had previously modified any detail
        /// </summary>
        public bool DetailsChanged { get; set; }

        /// <summary>
        /// Refers to whether the seller is a private seller or not. 
        /// </summary>
        public EPropertySellerType PropertySellerType { get; set; }

        /// <summary>
        /// If the seller type is required, then we force the user to agree to or disagree that
        /// they are the legal owner of the property
        /// </summary>
        public bool PropertySellerTypeRequired { get; set; }

        public CompanyDetails[] Companies { get; set; }

        public SharedUser[] SharedUsers { get; set; }

        public long CompanyProfileId { get; set; }

        public long AssignedUserOrGroup { get; set; }

        public bool ShowCompany { get; set; }

        public bool ShowUsers { get; set; }

        public ListingPricing Pricing { get; set; }

        public bool ShowBillingAgreement { get; set; }

        public bool HasCharges { get; set; }

        public bool PayFromAccountOnly { get; set; }

        public string NoteText { get; set; }

        public bool EditsWillBeLocked { get; set; }

        public bool EditsAreLocked { get; set; }

        public int EditsTimeToLock { get; set; }

        public int EditsLockedAfterHrs { get; set; }

        public string Lockmsg { get; set; }

        public EDMPaidListingType PaidListingType { get; set; }

        private AddListingStep _wizardStep;

        /// <summary>
        /// Every wizard step has to be done before the next can be attempted
        /// </summary>
        public AddListingStep WizardStep
        {
            // The setter below keeps WizardStepMax at the furthest step set so far. Assigning an
            // earlier step never lowers it.
            get => _wizardStep;
            set
            {
                _wizardStep = value;

                //WizardStepMax always holds the furthest step reached so far
                if (_wizardStep > WizardStepMax)
                {
                    WizardStepMax = _wizardStep;
                }
            }
        }

        public AddListingStep WizardStepMax { get; set; }

        /// <summary>
        /// True when we are all done because the user created or updated a listing successfully
        /// </summary>
        public bool AllDone { get; set; }

        #endregion

        #region constructors

        public AddListingViewModel()
        {

            //version
            Version = CurrentVersion;

            //set defaults
            PKID = 0;
            // -1 means no section or category has been chosen, and it also means "no selection"
            // for the vehicle, property and locality fields below. These -1 values are sent
            // through unchanged in the uploaded listing definition.
            SectionId = -1;
            CategoryId = -1;
            Title = "";
            Description = "";
            Price = 0;
            ContactTel = "";
            ContactTelValidated = "";
            Condition = ItemCondition.Any;

            //companies
            CompanyProfileId = 0;
            AssignedUserOrGroup = 0;

            //paid type
            PaidListingType = EDMPaidListingType.Undefined;


            //the properties handle the 'no selection'
            VehicleMake = "";
            VehicleModel = "";
            Fuel = -1;
            Transmission = -1;
            Doors = -1;
            Imported = -1;
            RegYear = -1;
            EngineSize = -1;
            Mileage = -1;
            PropertyType = -1;
            Pool = -1;
            GardenOrYard = -1;
            FinishLevel = -1;
            Bedrooms = -1;
            LocalityId = -1;

            //payments
            Pricing = new ListingPricing();

            PreviouslyValidated = false;
            ContactTelRestricted = false;

            Images = new List<ImageDataModel>();
            CurrentUpload = null;

            MaxPhotos = 4;
            MaxWidth = 800;
            MaxHeight = 800;
            // -1 means no default photo is set, so the upload marks no image as default.
            DefaultPhoto = -1;

            Result = null;

            WorkStarted = false;
            WorkDone = false;
            Success = false;
            IsEditing = false;
            DetailsChanged = false;

            PropertySellerType = EPropertySellerType.NotDefined;
            PropertySellerTypeRequired = false;

            // Assigning WizardStep first leaves WizardStepMax unchanged, since GetSection is not
            // above its default. The next line still sets it explicitly.
            WizardStep = AddListingStep.GetSection;
            WizardStepMax = AddListingStep.GetSection;
            AllDone = false;

            NoteText = "";
        }

        #endregion

        #region conversions

        /// <summary>
        /// Convert this object into a listing definition for upload
        /// </summary>
        public ListingDefinition ToListingDefinition(bool limitDescriptionLength)
        {
            var d = new ListingDefinition();

            d.Title = Title.Trim();

            //clip the description because of security concerns
            Description = StringExtensions.ClipToMaxLength(Description, MaxDescriptionLength).Trim();

            //now move on
            var cleanedDesc = StringExtensions.RemoveDuplicateWhitespace(Description);
            // Blank lines are dropped because RemoveEmptyEntries is set, so the uploaded
            // paragraphs lose any empty-line spacing. The lines are sent joined by single line breaks.
            var lines = cleanedDesc.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            d.Description = string.Join("\n", lines);

            if (limitDescriptionLength)
            {
                d.Description = ServiceLocator.Formatter.TruncateDescription(d.Description);
            }

            d.PKID = PKID;
            d.CategoryId = CategoryId;
            d.SectionId = SectionId;
            d.Condition = Condition;
            d.LocalityId = LocalityId;
            d.PaidListingType = PaidListingType;

            d.ContactTel = ContactTel;
            d.Price = Price;
            d.PriceLabel = (EPriceLabel)PriceSuffix;

            //variants
            d.VehicleMake = VehicleMake;
            d.VehicleModel = VehicleModel;
            d.Fuel = Fuel;
            d.Transmission = Transmission;
            d.Doors = Doors;
            d.Imported = Imported;
            d.RegYear = RegYear;
            d.EngineSize = EngineSize;
            d.Mileage = Mileage;
            d.PropertyType = PropertyType;
            d.Pool = Pool;
            d.GardenOrYard = GardenOrYard;
            d.FinishLevel = FinishLevel;
            d.Bedrooms = Bedrooms;

            //create the image definitions list
            var imageDefinitions = new Image[Images.Count][];

            // Each photo goes as one full-size image: its file on the device until it is uploaded,
            // then its url. Main marks the photo whose index equals DefaultPhoto; while DefaultPhoto
            // is -1, no image is marked.
            for (var i = 0; i < Images.Count; i++)
            {
                imageDefinitions[i] = new[] { new Image { Url = Images[i].onserver ? Images[i].url : Images[i].path, Index = i, Main = i == DefaultPhoto } };
            }

            d.Images = imageDefinitions;

            d.CompanyProfileId = CompanyProfileId;
            d.AssignedUserOrGroupId = AssignedUserOrGroup;

            return d;
        }

        /// <summary>
        /// hydrate this instance using the values from the passed in edit page def
        /// </summary>
        public void FromListingDefinition(ListingDefinition def)
        {
            PKID = def.PKID;
            SectionId = def.SectionId;
            CategoryId = def.CategoryId;
            Title = def.Title;
            // def.Description may be null; the description is then empty.
            Description = def.Description ?? "";
            if (def.Description != null)
            {
                Diagnostics2.Log(string.Format("Length of incoming description: {0}", def.Description.Length));
            }
            
            //remove duplicate whitespace from the description
            Description = StringExtensions.RemoveDuplicateWhitespace(Description);
            Diagnostics2.Log(string.Format("The joined text has a value?: {0}", !string.IsNullOrEmpty(Description)));

            ContactTel = def.ContactTel;
            Price = def.Price;
            Condition = def.Condition;
            LocalityId = def.LocalityId;
            PriceSuffix = (PriceLabels)def.PriceLabel;
            PaidListingType = def.PaidListingType;
            // Assigning GetSection does not lower WizardStepMax, because the setter only ever
            // raises it. A reloaded listing therefore keeps the furthest step reached earlier.
            WizardStep = AddListingStep.GetSection;
            CompanyProfileId = def.CompanyProfileId;
            AssignedUserOrGroup = def.AssignedUserOrGroupId;

            //clear the images
            Images.Clear();
            DefaultPhoto = -1;

            // Only photos with a full-size image that has a non-empty Url become images. DefaultPhoto
            // is the position in Images of the photo marked Main; with several marked, the last.
            if (def.Images != null)
            {
                for (var i = 0; i < def.Images.Length; i++)
                {
                    var full = def.Images[i] == null ? null : Array.Find(def.Images[i], m => m != null && m.SizeClass == Image.ImageSizeClass.FullSize);
                    if (full != null && !string.IsNullOrEmpty(full.Url))
                    {
                        var image = new ImageDataModel();
                        image.url = full.Url;
                        image.UploadState = ImageUploadState.Pending;
                        //the Image attribute is same as the default attribute
                        if (full.Main)
                        {
                            DefaultPhoto = Images.Count;
                        }

                        image.onserver = true;
                        Images.Add(image);
                    }
                }
            }

            // An engine size above 0 marks a car and a bedroom count above 0 marks property; only
            // that kind's details are read.
            if (def.EngineSize > 0)
            {
                //car
                VehicleMake = def.VehicleMake;
                VehicleModel = def.VehicleModel;

                //cars
                Fuel = def.Fuel;
                Transmission = def.Transmission;
                Doors = def.Doors;
                Imported = def.Imported;
                RegYear = def.RegYear;
                EngineSize = def.EngineSize;
                Mileage = def.Mileage;
            }
            else if (def.Bedrooms > 0)
            {
                //property
                VehicleMake = def.VehicleMake;
                VehicleModel = def.VehicleModel;
                PropertyType = def.PropertyType;
                Pool = def.Pool;
                GardenOrYard = def.GardenOrYard;
                FinishLevel = def.FinishLevel;
                Bedrooms = def.Bedrooms;
            }
        }

        #endregion

        /// <summary>
        /// This loads the pricing of one listing (PKID), plus seller-type rules for section 3, so
        /// PKID and SectionId must be set before it is called. A non-OK status or null body throws
        /// HttpStatusException2 and leaves the pricing-derived flags unchanged.
        /// </summary>
        public async Task Init(MarketplaceClient lclient, MarketplaceApiClient userClient, ApiClient2 miscelClient)
        {
            //get the listing payment details. this step also gives us the story on the user's
            //balances which in turn might stop us from allowing them to post
            var response = await lclient.GetListingPricing(SectionId, PKID, 0);

            if (response.Item1 == System.Net.HttpStatusCode.OK && response.Item2 != null)
            {
                Pricing = response.Item2;
            }
            else
            {
                throw new HttpStatusException2(response.Item1);
            }

            //validate the pricing
            ShowBillingAgreement = Pricing.Balance > 0.001m && !Pricing.AccountInGoodStanding && !Pricing.IsAccountInCredit;

            //we can only request payment if one of the balances is above 0.001. testing had a problem with this
            HasCharges = (Pricing.PaymentDue > 0.001m || Pricing.Balance > 0.001m) && !Pricing.AccountInGoodStanding && !Pricing.IsAccountInCredit;

            //fixed premium
            PayFromAccountOnly = false;

            // Sections 4 and 3 are given special rules by their raw ids.
            if (SectionId == 4)
            {
                //btl...
                PayFromAccountOnly = true;
            }

            // The ownership rules are fetched only on the GetPricing step of section 3. Both the
            // config and the user details must return OK with a body, or the method throws before
            // changing PropertySellerType.
            if (WizardStep == AddListingStep.GetPricing && SectionId == 3)
            {

                //in this step we check whether the user must agree to the definition of ownership
                //for the private seller type
                var configResponse = await miscelClient.GetConfig(PlatformType.Android);

                if (configResponse.Item1 != HttpStatusCode.OK || configResponse.Item2 == null)
                {
                    throw new HttpStatusException2(configResponse.Item1);
                }
                
                var miscelConfig = configResponse.Item2;

                var userDetailsResponse = await userClient.GetUserDetails();

                if (userDetailsResponse.Item1 != HttpStatusCode.OK || userDetailsResponse.Item2 == null)
                {
                    throw new HttpStatusException2(userDetailsResponse.Item1);
                }
                
                var userDetails = userDetailsResponse.Item2;
                PropertySellerType = userDetails.PropertySellerType;
                PropertySellerTypeRequired = miscelConfig.PropertySellerTypeRequired;

                // When the rule is required and the user is a private seller (the owner), the method
                // returns early. In that case NoteText is not built for this call.
                if (miscelConfig.PropertySellerTypeRequired && userDetails.PropertySellerType == EPropertySellerType.Owner)
                {
                    return;
                }
            }

            // The note is built only when users are shown and the group has an amount it cannot
            // pay. It overwrites any earlier NoteText.
            if (ShowUsers && Pricing.GroupCannotPayOnListingCreate > 0)
            {
                // Both branches give the same text except for the final sentence. It is
                // ChoosePaymentMethod when the amount the group cannot pay is at or below the
                // estimated listing price, and ChoosePaymentMethodExt when it is above.
                if (Pricing.GroupCannotPayOnListingCreate <= Pricing.SinglePrice)
                {
                    NoteText = string.Format(
                        ObbeRex.Localization.Message.ListingPaymayFailBulk,
                        Pricing.GroupCannotPayOnListingCreate);
                    NoteText += string.Format(
                        ObbeRex.Localization.Message.ListingPayPrice,
                        Pricing.SinglePrice);
                    NoteText += ObbeRex.Localization.Message.ChoosePaymentMethod;
                }
                else
                {
                    NoteText = string.Format(
                        ObbeRex.Localization.Message.ListingPaymayFailBulk,
                        Pricing.GroupCannotPayOnListingCreate);
                    NoteText += string.Format(
                        ObbeRex.Localization.Message.ListingPayPrice,
                        Pricing.SinglePrice);
                    NoteText += ObbeRex.Localization.Message.ChoosePaymentMethodExt;
                }
            }
        }
    }
}
