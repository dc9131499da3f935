using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalmeMex;
using ObbeRex;
using System.Net;
using ObbeRex.Http;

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
            // through unchanged in the upload sub-variants.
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

            //Url Title and PKID are only set for an existing definition being re-edited
            d.UrlTitle = string.IsNullOrEmpty(d.UrlTitle) ? string.Empty : d.UrlTitle;
            d.Title = Title.Trim();

            //clip the description because of security concerns
            Description = StringExtensions.ClipToMaxLength(Description, MaxDescriptionLength).Trim();

            //now move on
            var cleanedDesc = StringExtensions.RemoveDuplicateWhitespace(Description);
            // Blank lines are dropped because RemoveEmptyEntries is set, so the uploaded
            // paragraphs lose any empty-line spacing. An empty description gives an empty array.
            var lines = cleanedDesc.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            d.Description = lines;

            if (limitDescriptionLength)
            {
                // This runs after the split, so any limit it applies works on the array of lines
                // rather than the raw text.
                d.Description = StringExtensions.LimitLength(d.Description);
            }

            d.PKID = PKID;
            d.Attachments = new ListingDefinitionAttachments();
            d.CategoryID = CategoryId;
            d.SectionID = SectionId;
            d.CondID = (long)Condition;
            d.LocationID = LocalityId;
            d.Methods = new List<ListingMethodAndAttributes>();
            d.TypeOfListing = PaidListingType;

            d.ContactTelephone = ContactTel;
            d.Price = Price;
            d.DontShowPrice = DontShowPrice ? 1 : 0;
            d.PriceSuffix = (int)PriceSuffix;

            //variants
            d.SubVariants = new ListingSubVariants();
            d.SubVariants.Id = string.Empty;
            d.SubVariants.Description = string.Empty;
            d.SubVariants.Price = "0";
            d.SubVariants.CondValue = (int)Condition;
            // CategoryId is cast from long to int. The default of -1 passes through as -1.
            d.SubVariants.CatValue = (int)CategoryId;
            d.SubVariants.CatDets = new AttributeUpload[0];
            d.SubVariants.Make = VehicleMake;
            d.SubVariants.Model = VehicleModel;
            d.SubVariants.Fuel = Fuel;
            d.SubVariants.Transmission = Transmission;
            d.SubVariants.Doors = Doors;
            d.SubVariants.Imported = Imported;
            d.SubVariants.RegYear = RegYear;
            d.SubVariants.EngineCapacity = EngineSize;
            d.SubVariants.Mileage = Mileage;
            d.SubVariants.Type = PropertyType;
            d.SubVariants.Parking = -1;
            d.SubVariants.Pool = Pool;
            d.SubVariants.Yard = GardenOrYard;
            d.SubVariants.FinishLevel = FinishLevel;
            d.SubVariants.Bedrooms = Bedrooms;
            d.SubVariants.Facilities = -1;
            d.SubVariants.FacilitiesValue = -1;

            d.SubVariants.PropertySellerType = (int)PropertySellerType;

            //the variant availability properties
            d.SubVariants.VariantAttributesEnabled = false;
            d.SubVariants.ClearAttributeWorkflowSet = false;
            d.SubVariants.ClearAttributes = false;

            //create the image definitions list
            var imageDefinitions = new ListImageDefinition[Images.Count];

            //this is a different concept to the static image url ie the first entry in the list
            var imageUrlRoot = Images.Count == 0 ? "" : Images[0].ResizedImage;

            var defaultIdx = 0;
            // Each image gets an ImageRef, an ImageExt, an ImageUrl and a Default flag of 1 only
            // when its index equals DefaultPhoto. While DefaultPhoto is -1, no image is marked
            // default and defaultIdx stays 0.
            for (var i = 0; i < Images.Count; i++)
            {
                imageDefinitions[i] = new ListImageDefinition();

                //the 'hasResized' flag means the resize function might 
                //not have returned a correctly sized image
                var defaultImg = 0;
                var hasResized = false;

                //create the name for the default image
                if (i == DefaultPhoto)
                {
                    defaultImg = 1;
                    defaultIdx = i;

                    // hasResized can only become true for the default photo, and only when its
                    // ResizedImage contains "d.jpg". It changes the file suffix on the reference
                    // and extension built below.
                    if (Images[i].ResizedImage.IndexOf("d.jpg") > -1)
                    {
                        hasResized = true;
                    }
                }
                
                // Secondary images are numbered from zero after the first one. The image at index
                // 2 with hasResized true gets "<cdn root><guid>_12.jpg" as ImageRef and "1_2.jpg"
                // as ImageExt.
                if (i > 0)
                {
                    //it's not wrong to use the CDN here because the secondary images are never classified
                    //and so they need to include the cdn on edits
                    imageDefinitions[i].ImageRef = string.Format("{0}{1}_{2}{3}.jpg", Codes.GetCDNEdgeRootUri(), Images[i].UploadGuid, i - 1, (hasResized ? "2" : ""));
                    imageDefinitions[i].ImageExt = string.Format("{0}_{1}.jpg", i - 1, (hasResized ? "2" : ""));
                }
                else
                {
                    //the first image keeps its resized url rather than the CDN one
                    imageDefinitions[i].ImageRef = Images[i].ResizedImage;
                    // For the first image the extension is "_0d.jpg" when it is the default and
                    // resized, "d.jpg" when it is only the default, and ".jpg" otherwise.
                    imageDefinitions[i].ImageExt = string.Format("{0}{1}.jpg", (hasResized ? "_0" : ""), (defaultImg==1?"d":""));
                }

                // defaultIdx is assigned in the same pass, so an image before the default photo is
                // compared against 0. Index 0 is therefore always treated as the default here, and
                // the real default photo also takes this branch once it is reached.
                if (Options.UseCDNImageUrl)
                {
                    //it's wrong to assume that the first is the same because the admin might change
                    //the orders on edit
                    if (i == defaultIdx)
                    {
                        // Options.CDNImageUploadUrl is a format string that takes the upload guid
                        // as {0} and the image index as {1}.
                        imageDefinitions[i].ImageUrl = string.Format(Options.CDNImageUploadUrl, Images[i].UploadGuid, i.ToString());
                    }
                    else
                    {
                        // Non-default images share the first image's ResizedImage as their url
                        // when the CDN is used. Without the CDN they get an empty url.
                        imageDefinitions[i].ImageUrl = imageUrlRoot;
                    }
                }
                else
                {
                    if (i == defaultIdx)
                    {
                        imageDefinitions[i].ImageUrl = Images[i].ResizedImage;
                    }
                    else
                    {
                        imageDefinitions[i].ImageUrl = "";
                    }
                }

                imageDefinitions[i].Default = defaultImg;
            }

            d.Images = imageDefinitions;

            d.PreviouslyValidated = PreviouslyValidated;
            d.ContactTelValidated = ContactTelValidated;
            d.ContactTelRestricted = ContactTelRestricted;
            d.ContactTelRestrictedUntil = ContactTelRestrictedUntil;
            d.PaidListingType = (int)PaidListingType;
            d.ShowCompany = ShowCompany;
            d.CompanyProfileId = CompanyProfileId;
            d.AssignedUserOrGroup = AssignedUserOrGroup;

            // This compares the category against the Events value. Only event listings carry PKID
            // again as EventListingId, and for a new listing that value is 0.
            if (d.SubVariants.CatValue == (int)EListingCategories.Events)
            {
                d.EventListingId = PKID;
            }

            return d;
        }

        /// <summary>
        /// hydrate this instance using the values from the passed in edit page def
        /// </summary>
        public void FromListingDefinition(ListingDefinition def)
        {
            PKID = def.PKID;
            SectionId = def.SectionID;
            CategoryId = def.CategoryID;
            Title = def.Title;
            // def.Description may be null, as the check below shows. JoinFromPart is called on it
            // before that check.
            Description = StringExtensions.JoinFromPart(def.Description);
            if (def.Description != null)
            {
                Codes.DBG(string.Format("Length of incoming description parts: {0}", def.Description.Length));
            }
            
            //remove duplicate whitespace from the description
            Description = StringExtensions.RemoveDuplicateWhitespace(Description);
            Codes.DBG(string.Format("The joined text has a value?: {0}", !string.IsNullOrEmpty(Description)));

            ContactTel = def.ContactTelephone;
            Price = def.Price;
            Condition = (ItemCondition)def.CondID;
            LocalityId = def.LocationID;
            DontShowPrice = def.DontShowPrice == 1 ? true : false;
            PriceSuffix = (PriceLabels)def.PriceSuffix;
            PaidListingType = def.TypeOfListing;
            ContactTelRestricted = def.ContactTelRestricted;
            ContactTelRestrictedUntil = def.ContactTelRestrictedUntil;
            PreviouslyValidated = def.PreviouslyValidated;
            ContactTelValidated = def.ContactTelValidated;
            // Assigning GetSection does not lower WizardStepMax, because the setter only ever
            // raises it. A reloaded listing therefore keeps the furthest step reached earlier.
            WizardStep = AddListingStep.GetSection;
            ShowCompany = def.ShowCompany;
            CompanyProfileId = def.CompanyProfileId;
            AssignedUserOrGroup = def.AssignedUserOrGroup;

            //clear the images
            Images.Clear();

            // Only entries that are non-null and have a non-empty ImageUrl become images, so
            // skipped entries leave gaps: DefaultPhoto is set from the index i in def.Images, not
            // from the position in Images. With entries 0 and 1 skipped and entry 2 marked
            // default, DefaultPhoto becomes 2 while that image sits at Images[0].
            if (def.Images != null)
            {
                for (var i = 0; i < def.Images.Length; i++)
                {
                    if (def.Images[i] != null && !string.IsNullOrEmpty(def.Images[i].ImageUrl))
                    {
                        var image = new ImageDataModel();
                        image.ResizedImage = def.Images[i].ImageUrl;
                        image.UploadState = ImageUploadState.Pending;
                        //the Image attribute is same as the default attribute
                        if (def.Images[i].Default==1)
                        {
                            // DefaultPhoto is not reset before this loop, so a definition with no
                            // entry marked Default == 1 keeps whatever value was there before.
                            // Several marked entries leave the last one.
                            DefaultPhoto = i;
                        }

                        image.State = ListingImageState.Retained;
                        Images.Add(image);
                    }
                }
            }

            // Only SubVariants[0] is read. The loop decides car or property from any attribute
            // whose Code matches, but then reads the values by indexing Attributes with the enum
            // value. That relies on the attributes array being laid out in EDetailPageAttributes
            // order.
            if (def.SubVariants != null && def.SubVariants[0].Attributes != null)
            {
                //loop through the attributes
                for (var i = 0; i < def.SubVariants[0].Attributes.Length; i++)
                {
                    var att = def.SubVariants[0].Attributes[i];

                    //we need to check the code and attrib value for the attribute to work out
                    //the category type
                    if (att.Code == (int)EDetailPageAttributes.EngineCapacity && att.AttribValue > 0)
                    {
                        //car
                        VehicleMake = def.SubVariants[0].Title;
                        VehicleModel = def.SubVariants[0].Description;

                        //cars
                        Fuel = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Fuel].AttribValue;
                        Transmission = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Transmission].AttribValue;
                        Doors = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Doors].AttribValue;
                        Imported = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.ImportationInformation].AttribValue;
                        RegYear = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.RegYear].AttribValue;
                        EngineSize = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.EngineCapacity].AttribValue;
                        Mileage = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Mileage].AttribValue;
                        PropertySellerType = (EPropertySellerType)def.SubVariants[0].PropertySellerType;
                    }
                    else if (att.Code == (int)EDetailPageAttributes.Bedrooms && att.AttribValue > 0)
                    {
                        //property
                        VehicleMake = def.SubVariants[0].Title;
                        VehicleModel = def.SubVariants[0].Description;
                        PropertyType = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Type].AttribValue;
                        Pool = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Pool].AttribValue;
                        GardenOrYard = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Yard].AttribValue;
                        FinishLevel = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.FinishLevel].AttribValue;
                        Bedrooms = def.SubVariants[0].Attributes[(int)EDetailPageAttributes.Bedrooms].AttribValue;
                        PropertySellerType = (EPropertySellerType)def.SubVariants[0].PropertySellerType;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// This loads pricing for SectionId and PKID, plus seller-type rules for section 3, so both
        /// must be set before it is called. A non-OK status or null body throws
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
            ShowBillingAgreement = Pricing.AccountBalance > 0.001m && !Pricing.AccountInGoodStanding && !Pricing.IsAccountInCredit;

            //we can only request payment if one of the balances is above 0.001. testing had a problem with this
            HasCharges = (Pricing.InvoicePayment > 0.001m || Pricing.AccountBalance > 0.001m) && !Pricing.AccountInGoodStanding && !Pricing.IsAccountInCredit;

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
                var cv = await miscelClient.GetConfig(PlatformType.Android);

                if (cv.Item1 != HttpStatusCode.OK || cv.Item2 == null)
                {
                    throw new HttpStatusException2(cv.Item1);
                }
                
                var miscelConfig = cv.Item2;

                var gRud = await userClient.GetUserDetails();

                if (gRud.Item1 != HttpStatusCode.OK || gRud.Item2 == null)
                {
                    throw new HttpStatusException2(gRud.Item1);
                }
                
                var userDetails = gRud.Item2;
                PropertySellerType = userDetails.GetPropertySellerType();
                PropertySellerTypeRequired = miscelConfig.IsSellerTypePropertyRequired();

                // When the rule is required and the user is a Private seller, the method returns
                // early. In that case NoteText is not built for this call.
                if (miscelConfig.IsSellerTypePropertyRequired() && userDetails.GetPropertySellerType() == EPropertySellerType.Private)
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
                if (Pricing.GroupCannotPayOnListingCreate <= Pricing.EstimatedPrimaryListingPrice)
                {
                    NoteText = string.Format(
                        ObbeRex.Localization.Message.ListingPaymayFailBulk,
                        Pricing.GroupCannotPayOnListingCreate);
                    NoteText += string.Format(
                        ObbeRex.Localization.Message.ListingPayPrice,
                        Pricing.EstimatedPrimaryListingPrice);
                    NoteText += ObbeRex.Localization.Message.ChoosePaymentMethod;
                }
                else
                {
                    NoteText = string.Format(
                        ObbeRex.Localization.Message.ListingPaymayFailBulk,
                        Pricing.GroupCannotPayOnListingCreate);
                    NoteText += string.Format(
                        ObbeRex.Localization.Message.ListingPayPrice,
                        Pricing.EstimatedPrimaryListingPrice);
                    NoteText += ObbeRex.Localization.Message.ChoosePaymentMethodExt;
                }
            }
        }
    }
}
