/*
 * Drives the listing-details step of the add/edit listing wizard: a form of tappable bars whose
 * subtitles mirror fields of the shared Model. Tapping a bar opens either a free-text input screen
 * or a pick-from-list screen with a request code; OnActivityResult matches that code, writes the
 * returned value into Model, refreshes the bar and re-validates. Validation always goes through
 * finalNextClicked, which sends Model as a listing definition to the server and shows or clears
 * errors. Next, Done and the field handlers share the Model.PreviouslyValidated flag, which
 * decides whether server errors are shown. Done uploads the listing and closes the activity only
 * after the server accepts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using RalmeMex;
using mp.Controls;
using mp.Core.Models;
using mp.Libs;
using ObbeRex;

namespace mp.Fragments
{
    public partial class AddListingGetDetailsFragment : WizardFragment
    {
        /// <summary>
        /// Request codes tie each StartActivityForResult call to its case in OnActivityResult. The
        /// values must stay distinct, because the switch there matches on them, but their order and
        /// gaps carry no meaning.
        /// </summary>
        private const int INPUT_REQUEST_TITLE = 1;
        private const int INPUT_REQUEST_DESCRIPTION = 2;
        private const int INPUT_REQUEST_CONDITION = 3;
        private const int INPUT_REQUEST_PRICE = 4;
        private const int INPUT_REQUEST_TEL = 5;
        private const int INPUT_REQUEST_MAKE = 11;
        private const int INPUT_REQUEST_MODEL = 12;
        private const int INPUT_REQUEST_FUEL = 13;
        private const int INPUT_REQUEST_TRANSMISSION = 14;
        private const int INPUT_REQUEST_DOORS = 15;
        private const int INPUT_REQUEST_IMPORTED = 19;
        private const int INPUT_REQUEST_YEAR = 16;
        private const int INPUT_REQUEST_SIZE = 18;
        private const int INPUT_REQUEST_MILEAGE = 17;

        private const int INPUT_REQUEST_PROPERTY_TYPE = 31;
        private const int INPUT_REQUEST_BEDROOM = 32;
        private const int INPUT_REQUEST_CONDITIONL = 33;
        private const int INPUT_REQUEST_FEATURES = 34;
        private const int INPUT_REQUEST_POOL = 35;

        private const int INPUT_REQUEST_LOCALITY = 41;

        /// <summary>
        /// Ids of the two unit choices offered in Mileage_Clicked. The input screen returns the
        /// chosen id as an int extra, and OnActivityResult scales the figure only for
        /// MILEAGE_UNIT_CONVERTED.
        /// </summary>
        private const int MILEAGE_UNIT_DEFAULT = 0;
        private const int MILEAGE_UNIT_CONVERTED = 1;

        LinearLayout self;
        LinearLayout parent;
        View nextBar;
        TextView nextBarText;
        /// <summary>
        /// The error area above the form, written by ShowValidateResults.
        /// </summary>
        TextView messages;
        public AddListingGetDetailsFragment() : base()
        {
            // Required empty public constructor
        }

        /// <summary>
        /// attachToRoot is false because the fragment system adds the returned view to the
        /// container itself. The bars are looked up later, in OnViewCreated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.pageaddlistinggetdetails, container, false);
        }

        public override void BackClicked()
        {
            // A listing being edited has no previous wizard step, so Back closes the activity instead.
            if (!Model.IsEditing)
            {
                // With no wizard container there is no previous step to go to, so the click does
                // nothing.
                var container = WizardContainer;
                if (container == null)
                {
                    return;
                }
                container.PrevClicked();
            }
            else
            {
                Activity.Finish();
            }
        }


        /// <summary>
        /// async void because it is an event-style override. The wizard advances only after the
        /// server's check passes.
        /// </summary>
        public override async void NextClicked()
        {
            // Set before validating so that ShowValidateResults displays any errors from this
            // check and from every later field change.
            Model.PreviouslyValidated = true;

            if (await finalNextClicked())
            {
                // Validation may succeed while the fragment is no longer hosted; in that case
                // nothing advances.
                var container = WizardContainer;
                if (container == null)
                {
                    return;
                }
                container.NextClicked();
            }
        }

        public override void CancelClicked()
        {
            // Canceled tells the calling activity that nothing was saved.
            Activity.SetResult(Result.Canceled);
            Activity.Finish();
        }

        public override async void DoneClicked()
        {
            var activity = Activity;
            // When offline the click is ignored, with no message and no validation.
            if (IsOnline)
            {
                Model.PreviouslyValidated = true;
                // The same server check as Next. If it fails, its errors are already on screen and
                // nothing is uploaded.
                var result = await this.finalNextClicked();
                if (result)
                {
                    // The upload sends the same definition shape that finalNextClicked validated,
                    // built with the same true argument.
                    var response = await ItemClient.UploadListingAsync(AuthorizationProvider.Get(activity), Model.ToListingDefinition(true), null, null, false);
                    // Only HTTP 200 counts as success. Every other status, including other 2xx
                    // codes, takes the toast branch.
                    if ((int)response.Item1 == (int)HttpStatusCode.OK)
                    {
                        // For a new listing, the server's PKID is copied back so later broadcasts
                        // carry the saved listing's id.
                        if (!Model.IsEditing && response.Item2 != null)
                        {
                            Model.PKID = response.Item2.PKID;
                        }

                        // Connectivity is checked again after the awaited upload, so the activity
                        // returns Ok and closes only if the device is still online.
                        if (IsOnline)
                        {
                            activity.SetResult(Result.Ok);
                            activity.Finish();
                        }
                    }
                    else
                    {
                        ToastHelper.ShowToast(Context, StringLookup.GetString(9703));
                    }
                }
            }
        }

        /// <summary>
        /// Tells the wizard host that this step wants the button bar.
        /// </summary>
        public override bool HasButtonBar()
        {
            return true;
        }

        /// <summary>
        /// The action name differs for edited and new listings, and the listing id travels in
        /// the extra so receivers can tell which listing changed.
        /// </summary>
        private void broadcastModelChanged()
        {
            Intent intent;
            if (Model.IsEditing)
            {
                intent = new Intent(StringLookup.GetString(8296));
            }
            else
            {
                intent = new Intent(StringLookup.GetString(8281));
            }
            intent.PutExtra(BroadcastIntents.ListingIdExtra, Model.PKID);

            // LocalBroadcastManager delivers only inside this app's process, so only receivers
            // registered through it see the change.
            LocalBroadcastManager.GetInstance(Context).SendBroadcast(intent);
        }

        private void Title_Clicked(object sender, EventArgs e)
        {
            // The current title is passed in so the input screen opens with the existing text. The
            // input type asks the keyboard to capitalise words.
            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(8432), StringLookup.GetString(8442), Model.Title, Android.Text.InputTypes.TextFlagCapWords, 80, null, -1, "", "");

            StartActivityForResult(intent, INPUT_REQUEST_TITLE);
        }

        private void Description_Clicked(object sender, EventArgs e)
        {
            // Same input screen as the title, but seeded with the full description and with
            // sentence capitalisation.
            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(8398), StringLookup.GetString(8402), Model.Description, Android.Text.InputTypes.TextFlagCapSentences, 20000, null, -1, "", "");

            StartActivityForResult(intent, INPUT_REQUEST_DESCRIPTION);
        }

        private void Price_Clicked(object sender, EventArgs e)
        {
            // labels stays null when the category has no price options, so the input screen then
            // gets no list to choose from.
            List<StringId> labels = null;

            var options = AppHelpers.GetPriceOptions(Model.CategoryId);

            if (options.Count > 0)
            {
                // Each option becomes a StringId, with the text as its label and the dictionary
                // key as its id. That id comes back as the int extra that OnActivityResult reads
                // as a PriceLabels value.
                labels = options.Select<KeyValuePair<int, string>, StringId>((arg) => new StringId(arg.Value, arg.Key)).ToList();
            }

            // A price of zero or less opens the field empty instead of showing "0". The current
            // PriceSuffix is passed as the selected option, and the input type allows decimals.
            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(9009), StringLookup.GetString(9019),
                Model.Price > 0 ? Model.Price.ToString() : "", Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal,
                11, labels, (int)Model.PriceSuffix, "", StringLookup.GetString(8975));
            StartActivityForResult(intent, INPUT_REQUEST_PRICE);
        }

        private void Tel_Clicked(object sender, EventArgs e)
        {
            String string_value = Model.ContactTel;
            // When the contact number is restricted, the validated number is edited in its place.
            if (Model.ContactTelRestricted)
            {
                string_value = Model.ContactTelValidated;
            }

            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(8971), StringLookup.GetString(8988),
                string_value, Android.Text.InputTypes.ClassPhone, 30,
                null, -1, "", "");

            if (Model.ContactTelRestricted)
            {

                // The description under the phone field is built from looked-up text pieces. When
                // the locality has a name, that name goes between two of them; otherwise a
                // different piece takes its place. A closing piece is appended in both cases.
                var loc_name = StringLookup.GetString(9068);
                var subLocalityName = ServiceLocator.Formatter.GetLocalityNames(new long[] { Model.LocalityId }, "");
                if (subLocalityName.Length > 0)
                {
                    loc_name = loc_name + StringLookup.GetString(9044) + subLocalityName;
                }
                else
                {
                    loc_name += StringLookup.GetString(9053);
                }
                loc_name += StringLookup.GetString(9125);

                // The validated number and the built text are added to the same intent before it
                // starts.
                ReadStringInputActivity4.putDescription(intent, Model.ContactTelValidated, loc_name);
            }

            StartActivityForResult(intent, INPUT_REQUEST_TEL);
        }

        private void DateRegistered_Clicked(object sender, EventArgs e)
        {
            // A negative registration year opens the field empty; zero or more is shown as a
            // number.
            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(9154),
                StringLookup.GetString(9181), Model.RegYear >= 0 ? Model.RegYear.ToString() : "", Android.Text.InputTypes.ClassNumber, 4, null, -1, "", "");

            StartActivityForResult(intent, INPUT_REQUEST_YEAR);
        }

        private void Mileage_Clicked(object sender, EventArgs e)
        {
            // The two unit choices use the MILEAGE_UNIT ids, so OnActivityResult can tell which
            // unit the typed figure is in.
            List<StringId> options = new List<StringId> {
                new StringId(StringLookup.GetString(8750), MILEAGE_UNIT_DEFAULT),
                new StringId(StringLookup.GetString(8747), MILEAGE_UNIT_CONVERTED)
            };

            // The selected choice is always the first one (0), whatever unit was used before. The
            // stored mileage is shown as a plain number.
            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(8757),
                StringLookup.GetString(8765), Model.Mileage >= 0 ? Model.Mileage.ToString() : "", Android.Text.InputTypes.ClassNumber, 7,
                options, 0, "", "");

            StartActivityForResult(intent, INPUT_REQUEST_MILEAGE);
        }

        private void EngineSize_Clicked(object sender, EventArgs e)
        {
            // A negative engine size opens the field empty. A looked-up string is passed alongside
            // the value, in the slot that the other text fields leave empty.
            var intent = ReadStringInputActivity4.intent(Context, StringLookup.GetString(8719), StringLookup.GetString(8723), Model.EngineSize >= 0 ? Model.EngineSize.ToString() : "", Android.Text.InputTypes.ClassNumber, 5,
                null, -1, StringLookup.GetString(8801), "");

            StartActivityForResult(intent, INPUT_REQUEST_SIZE);

        }

        /// <summary>
        /// The lists the option bars pick from: each bar opens its list with its request code, and
        /// the pick comes back to OnActivityResult.
        /// </summary>
        ICache Cache => ((PageLoader)ServiceLocator.Api).Cache;

        private void Condition_Clicked(object sender, EventArgs e)
        {
            // The condition list is built here rather than from Cache. Each enum value becomes a
            // StringId whose id is the enum cast to long, which OnActivityResult casts back.
            StartActivityForResult(SelectListActivity.intent(Context, new[] { ItemCondition.Used, ItemCondition.New }.Select(c => new StringId(ServiceLocator.Formatter.ItemConditionLabel(c), (long)c)).ToList()), INPUT_REQUEST_CONDITION);
        }

        private void Make_Clicked(object sender, EventArgs e)
        {
            // The id of each make is its position in the cached list. OnActivityResult reads the
            // chosen make back as a string extra, so only the text matters.
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetCarMakes().Select((m, i) => new StringId(m, i)).ToList()), INPUT_REQUEST_MAKE);
        }

        private void Model_Clicked(object sender, EventArgs e)
        {
            // The model list depends on the current VehicleMake. This is why picking a different
            // make clears the stored model.
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetCarModels(Model.VehicleMake).Select((m, i) => new StringId(m, i)).ToList()), INPUT_REQUEST_MODEL);
        }

        private void Fuel_Clicked(object sender, EventArgs e)
        {
            // Fuel, transmission, doors, imported and the property lists come from Cache already
            // as StringId lists. Their ids are what OnActivityResult stores on Model.
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetFuelList()), INPUT_REQUEST_FUEL);
        }

        private void Transmission_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetTransmissionList()), INPUT_REQUEST_TRANSMISSION);
        }

        private void Doors_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetDoorsList()), INPUT_REQUEST_DOORS);
        }

        private void Imported_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetImportedList()), INPUT_REQUEST_IMPORTED);
        }

        private void PropertyType_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetPropertyTypes()), INPUT_REQUEST_PROPERTY_TYPE);
        }

        private void Bedrooms_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetPropertyBedroomsList()), INPUT_REQUEST_BEDROOM);
        }

        private void FinishLevel_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetPropertyFinishList()), INPUT_REQUEST_CONDITIONL);
        }

        private void Garden_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetPropertyGardenList()), INPUT_REQUEST_FEATURES);
        }

        private void Pool_Clicked(object sender, EventArgs e)
        {
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetPropertyPoolList()), INPUT_REQUEST_POOL);
        }

        private void Locality_Clicked(object sender, EventArgs e)
        {
            // Localities are fetched with argument 0 and mapped to StringId using each locality's
            // Id as the id.
            StartActivityForResult(SelectListActivity.intent(Context, Cache.GetLocalities(0).Select(l => new StringId(l.Name, l.Id)).ToList()), INPUT_REQUEST_LOCALITY);
        }

        /// <summary>
        /// Every accepted result ends with a server check. Its errors appear only once
        /// PreviouslyValidated is set, so edits made before the first Next or Done stay quiet.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A cancelled or failed input screen leaves Model and DetailsChanged untouched.
            if (resultCode != (int)Result.Ok)
            {
                return;
            }

            // Set before the null check, so an Ok result with no data still marks the details as
            // changed.
            Model.DetailsChanged = true;

            if (data == null)
            {
                return;
            }

            switch (requestCode)
            {
                case INPUT_REQUEST_TITLE:

                    // Text results come back in a string extra under one shared looked-up key. The
                    // subtitle shows a truncated form while Model keeps the full text.
                    var title = data.GetStringExtra(StringLookup.GetString(9727));
                    Model.Title = title;
                    titleBar.SubTitle = ServiceLocator.Formatter.TruncateTitle(Model.Title);
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_DESCRIPTION:

                    var text = data.GetStringExtra(StringLookup.GetString(9727));
                    Model.Description = text;
                    descriptionBar.SubTitle = ServiceLocator.Formatter.TruncateDescription(Model.Description);
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_CONDITION:
                    // List picks come back as a long extra. The -1 default means nothing was
                    // picked; the old value is then kept, but the form is still re-validated.
                    var condition = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (condition > -1)
                    {
                        Model.Condition = (ItemCondition)(int)condition;
                        conditionBar.SubTitle = ServiceLocator.Formatter.ItemConditionLabel(Model.Condition);
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_PRICE:
                    var string_price = data.GetStringExtra(StringLookup.GetString(9727));
                    // A missing extra gives 0. A number that is not a defined PriceLabels value
                    // falls back to PriceLabels.None.
                    var labelInt = data.GetIntExtra(StringLookup.GetString(9683), 0);
                    var suffix = PriceLabels.None;
                    if (Enum.IsDefined(typeof(PriceLabels), labelInt))
                    {
                        suffix = (PriceLabels)labelInt;
                    }


                    // Text that does not parse as a double stores a price of 0. For example,
                    // "1500.5" stores 1500.5, while "abc" stores 0.
                    if (double.TryParse(string_price, out var decimal_price))
                    {
                        Model.Price = decimal_price;
                    }
                    else
                    {
                        Model.Price = 0;
                    }

                    Model.PriceSuffix = suffix;
                    // On a failed parse the out variable is 0, so the subtitle matches the stored
                    // price of 0.
                    priceBar.SubTitle = ServiceLocator.Formatter.PriceLabel(decimal_price, suffix);
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_TEL:
                    // The subtitle shows the typed number as it came back from the input screen.
                    var tel = data.GetStringExtra(StringLookup.GetString(9727));
                    Model.ContactTel = tel;
                    TelephoneBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.ContactTel, "");
                    await finalNextClicked();
                    break;

                case INPUT_REQUEST_MAKE:
                    var make = data.GetStringExtra(StringLookup.GetString(9253));
                    // An empty make, or the same make picked again, changes nothing. A new make
                    // clears VehicleModel, because the model list belongs to the previous make.
                    if (make != "" && Model.VehicleMake != make)
                    {
                        Model.VehicleModel = "";
                        Model.VehicleMake = make;
                        makeBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.VehicleMake, "");
                        modelBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.VehicleModel, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_MODEL:
                    var model = data.GetStringExtra(StringLookup.GetString(9253));
                    // An empty model text is ignored and the previous model stays.
                    if (model != "")
                    {
                        Model.VehicleModel = model;
                        modelBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.VehicleModel, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_FUEL:
                    var fuel = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (fuel > -1)
                    {
                        Model.Fuel = (int)fuel;
                        fuelBar.SubTitle = ServiceLocator.Formatter.GetFuel(Model.Fuel, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_TRANSMISSION:
                    var transmission = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (transmission > -1)
                    {
                        Model.Transmission = (int)transmission;
                        transmissionBar.SubTitle = ServiceLocator.Formatter.GetTransmission(Model.Transmission, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_DOORS:
                    var doors = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (doors > -1)
                    {
                        Model.Doors = (int)doors;
                        doorsBar.SubTitle = ServiceLocator.Formatter.GetDoors(Model.Doors, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_IMPORTED:
                    var imported = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (imported > -1)
                    {
                        Model.Imported = (int)imported;
                        importBar.SubTitle = ServiceLocator.Formatter.GetImportedName(Model.Imported, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_YEAR:
                    var date_rege = data.GetStringExtra(StringLookup.GetString(9727));
                    // Text that is not an integer, such as "20a4", stores 0 and blanks the
                    // subtitle instead of keeping the old year.
                    if (int.TryParse(date_rege, out var year))
                    {
                        Model.RegYear = year;
                        dateRegBar.SubTitle = ServiceLocator.Formatter.GetIntText(Model.RegYear, "");
                    }
                    else
                    {
                        Model.RegYear = 0;
                        dateRegBar.SubTitle = "";
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_SIZE:
                    var engine = data.GetStringExtra(StringLookup.GetString(9727));
                    // The same rule as the year: unparseable input stores 0 and clears the
                    // subtitle.
                    if (int.TryParse(engine, out var cc))
                    {
                        Model.EngineSize = cc;
                        engineSizeBar.SubTitle = ServiceLocator.Formatter.GetIntText(Model.EngineSize, "");
                    }
                    else
                    {
                        Model.EngineSize = 0;
                        engineSizeBar.SubTitle = "";
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_MILEAGE:
                    var mileage_input = data.GetStringExtra(StringLookup.GetString(9727));
                    var unit = data.GetIntExtra(StringLookup.GetString(9683), 0);

                    // The figure is parsed as an int first, and only then scaled by the chosen
                    // unit.
                    if (int.TryParse(mileage_input, out var miles))
                    {
                        if (unit == MILEAGE_UNIT_CONVERTED)
                        {
                            // The product is truncated toward zero by the int cast. For example,
                            // 125 typed with the converted unit stores 200.
                            miles = (int)(miles * 1.6);
                        }

                        Model.Mileage = miles;
                        mileageBar.SubTitle = ServiceLocator.Formatter.FormatMilesAndKm(Model.Mileage, "");
                    }
                    else
                    {
                        Model.Mileage = 0;
                        mileageBar.SubTitle = "";
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_PROPERTY_TYPE:
                    var type = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (type > -1)
                    {
                        Model.PropertyType = (int)type;
                        propertyTypeBar.SubTitle = ServiceLocator.Formatter.GetPropertyType(Model.PropertyType, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_BEDROOM:
                    var bedrooms = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (bedrooms > -1)
                    {
                        Model.Bedrooms = (int)bedrooms;
                        bedroomsBar.SubTitle = ServiceLocator.Formatter.GetPropertyBedrooms(Model.Bedrooms, "", false);
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_CONDITIONL:
                    var condition_input = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (condition_input > -1)
                    {
                        Model.FinishLevel = (int)condition_input;
                        finishLevelBar.SubTitle = ServiceLocator.Formatter.GetPropertyFinish(Model.FinishLevel, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_FEATURES:
                    var garden = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (garden > -1)
                    {
                        Model.GardenOrYard = (int)garden;
                        gardenBar.SubTitle = ServiceLocator.Formatter.GetPropertyGarden(Model.GardenOrYard, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_POOL:
                    var pool = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (pool > -1)
                    {
                        Model.Pool = (int)pool;
                        poolBar.SubTitle = ServiceLocator.Formatter.GetPropertyPool(Model.Pool, "");
                    }
                    await finalNextClicked();
                    break;
                case INPUT_REQUEST_LOCALITY:
                    var locality = data.GetLongExtra(StringLookup.GetString(9666), -1);
                    if (locality > -1)
                    {
                        // The long id is narrowed to int before it is stored. The subtitle is then
                        // rebuilt from the stored id.
                        Model.LocalityId = (int)locality;
                        localityBar.SubTitle = ServiceLocator.Formatter.GetLocalityNames(new long[] { Model.LocalityId }, "");
                    }
                    await finalNextClicked();
                    break;
                default:
                    break;


            }

        }

        private void updateText()
        {
            // Rebuilds every subtitle from Model and sets the visibility and lock states. It is
            // called once from OnViewCreated, after all bars are bound.
            categoryBar.SubTitle = ServiceLocator.Formatter.GetSectionOrCategoryName((int)Model.SectionId, (int)Model.CategoryId);
            titleBar.SubTitle = ServiceLocator.Formatter.TruncateTitle(Model.Title);
            descriptionBar.SubTitle = ServiceLocator.Formatter.TruncateDescription(Model.Description);
            conditionBar.SubTitle = ServiceLocator.Formatter.ItemConditionLabel(Model.Condition);
            priceBar.SubTitle = ServiceLocator.Formatter.PriceLabel(Model.Price, Model.PriceSuffix);
            // A restricted number is shown exactly as stored; otherwise it passes through
            // ValueOrDefault with an empty fallback.
            if (Model.ContactTelRestricted)
            {
                TelephoneBar.SubTitle = Model.ContactTel;
            }
            else
            {
                TelephoneBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.ContactTel, "");
            }

            makeBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.VehicleMake, "");
            modelBar.SubTitle = ServiceLocator.Formatter.ValueOrDefault(Model.VehicleModel, "");
            fuelBar.SubTitle = ServiceLocator.Formatter.GetFuel(Model.Fuel, "");
            transmissionBar.SubTitle = ServiceLocator.Formatter.GetTransmission(Model.Transmission, "");
            doorsBar.SubTitle = ServiceLocator.Formatter.GetDoors(Model.Doors, "");
            importBar.SubTitle = ServiceLocator.Formatter.GetImportedName(Model.Imported, "");
            dateRegBar.SubTitle = ServiceLocator.Formatter.GetIntText(Model.RegYear, "");
            mileageBar.SubTitle = ServiceLocator.Formatter.FormatMilesAndKm(Model.Mileage, "");
            engineSizeBar.SubTitle = ServiceLocator.Formatter.GetIntText(Model.EngineSize, "");

            propertyTypeBar.SubTitle = ServiceLocator.Formatter.GetPropertyType(Model.PropertyType, "");
            bedroomsBar.SubTitle = ServiceLocator.Formatter.GetPropertyBedrooms(Model.Bedrooms, "", false);
            finishLevelBar.SubTitle = ServiceLocator.Formatter.GetPropertyFinish(Model.FinishLevel, "");
            gardenBar.SubTitle = ServiceLocator.Formatter.GetPropertyGarden(Model.GardenOrYard, "");
            poolBar.SubTitle = ServiceLocator.Formatter.GetPropertyPool(Model.Pool, "");

            localityBar.SubTitle = ServiceLocator.Formatter.GetLocalityNames(new long[] { Model.LocalityId }, "");

            // The companies bar appears only when the model allows it and has at least one
            // company.
            var has_companies = false;
            if (Model.ShowCompany && Model.Companies.Length != 0)
            {
                has_companies = true;
            }
            companiesBar.SetVisibleOrGone(has_companies);

            if (has_companies)
            {
                // If the stored CompanyProfileId matches none of the companies, the subtitle goes
                // blank and the id is reset to 0. Displaying the form can therefore change Model.
                var found = Model.Companies.FirstOrDefault(arg => arg.Id == Model.CompanyProfileId);
                companiesBar.SubTitle = found == null ? "" : found.Name;
                if (found == null)
                {
                    Model.CompanyProfileId = 0;
                }
            }

            // The agents bar follows the same rule as the companies bar, using ShowUsers and
            // SharedUsers.
            var has_agents = Model.ShowUsers && Model.SharedUsers.Length != 0;
            agentsBar.SetVisibleOrGone(has_agents);

            if (has_agents)
            {
                // A nonzero assignee is looked up among the shared users. An id with no match is
                // reset to 0, just as an unknown company is.
                if (Model.AssignedUserOrGroup != 0)
                {
                    var name = "";
                    var result = getSharedUserName(Model.AssignedUserOrGroup, ref name);
                    if (result)
                    {
                        agentsBar.SubTitle = name;
                    }
                    else
                    {
                        Model.AssignedUserOrGroup = 0;
                    }
                }
                else
                {
                    // With no assignee, the subtitle names the signed-in user, wrapped in two
                    // looked-up strings.
                    agentsBar.SubTitle = StringLookup.GetString(8874) + LocalCache.GetUsername() + StringLookup.GetString(8892);
                }
            }


            // Locked edits lock the title, description, property and locality bars, while vehicle,
            // price and phone stay editable.
            var is_enterprise = Model.EditsAreLocked;

            titleBar.SetLocked(is_enterprise, is_enterprise);
            descriptionBar.SetLocked(is_enterprise, is_enterprise);
            propertyTypeBar.SetLocked(is_enterprise, is_enterprise);
            bedroomsBar.SetLocked(is_enterprise, is_enterprise);
            finishLevelBar.SetLocked(is_enterprise, is_enterprise);
            gardenBar.SetLocked(is_enterprise, is_enterprise);
            poolBar.SetLocked(is_enterprise, is_enterprise);
            localityBar.SetLocked(is_enterprise, is_enterprise);
            // The category locks once the listing exists.
            categoryBar.SetLocked(Model.IsEditing, Model.IsEditing);

            // The next bar is shown only when there is a lock message to display.
            if (Model.Lockmsg?.Length > 0)
            {
                nextBar.Visibility = ViewStates.Visible;
                nextBarText.Text = Model.Lockmsg;
            }
            else
            {
                nextBar.Visibility = ViewStates.Gone;
            }


        }

        /// <summary>
        /// Matches on the absolute value of id, so -7 and 7 both find shared user 7. On no match it
        /// returns false and leaves name empty.
        /// </summary>
        bool getSharedUserName(long id, ref String name)
        {
            var su = Model.SharedUsers.FirstOrDefault(arg => arg.Id == Math.Abs(id));
            name = "";
            if (su != null)
            {
                name = getSharedUserName(su);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The signed-in user gets one suffix. Any other user shows their name, then their username
        /// between two looked-up strings.
        /// </summary>
        string getSharedUserName(SharedUser su)
        {
            if (su.Id == LocalCache.GetUserId())
            {
                return su.Name + StringLookup.GetString(8890);
            }
            else
            {
                return su.Name + StringLookup.GetString(8833) + su.Username + StringLookup.GetString(8846);
            }

        }

        /// <summary>
        /// Closes the hosting activity without setting a result.
        /// </summary>
        private void Close_Clicked(object sender, EventArgs e)
        {
            Activity.Finish();
        }

        /// <summary>
        /// One control per form field, bound in OnViewCreated. They are read and written by
        /// updateText and OnActivityResult, so they must be bound before either runs.
        /// </summary>
        SubTextControl categoryBar, titleBar, descriptionBar, conditionBar, priceBar, TelephoneBar;
        SubTextControl makeBar, modelBar, fuelBar, transmissionBar, doorsBar, importBar, dateRegBar, engineSizeBar, mileageBar;
        SubTextControl propertyTypeBar, bedroomsBar, finishLevelBar, gardenBar, poolBar, localityBar, companiesBar, agentsBar;

        /// <summary>
        /// Finds the form's bars, lets the text bars open their input screens, and shows the
        /// model's values.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            categoryBar = view.FindViewById<SubTextControl>(Resource.Id.categoryBar);
            titleBar = view.FindViewById<SubTextControl>(Resource.Id.titleBar);
            descriptionBar = view.FindViewById<SubTextControl>(Resource.Id.descriptionBar);
            conditionBar = view.FindViewById<SubTextControl>(Resource.Id.conditionBar);
            priceBar = view.FindViewById<SubTextControl>(Resource.Id.priceBar);
            TelephoneBar = view.FindViewById<SubTextControl>(Resource.Id.TelephoneBar);
            makeBar = view.FindViewById<SubTextControl>(Resource.Id.makeBar);
            modelBar = view.FindViewById<SubTextControl>(Resource.Id.modelBar);
            fuelBar = view.FindViewById<SubTextControl>(Resource.Id.fuelBar);
            transmissionBar = view.FindViewById<SubTextControl>(Resource.Id.transmissionBar);
            doorsBar = view.FindViewById<SubTextControl>(Resource.Id.doorsBar);
            importBar = view.FindViewById<SubTextControl>(Resource.Id.importBar);
            dateRegBar = view.FindViewById<SubTextControl>(Resource.Id.dateRegBar);
            engineSizeBar = view.FindViewById<SubTextControl>(Resource.Id.engineSizeBar);
            mileageBar = view.FindViewById<SubTextControl>(Resource.Id.mileageBar);
            propertyTypeBar = view.FindViewById<SubTextControl>(Resource.Id.propertyTypeBar);
            bedroomsBar = view.FindViewById<SubTextControl>(Resource.Id.bedroomsBar);
            finishLevelBar = view.FindViewById<SubTextControl>(Resource.Id.finishLevelBar);
            gardenBar = view.FindViewById<SubTextControl>(Resource.Id.gardenBar);
            poolBar = view.FindViewById<SubTextControl>(Resource.Id.poolBar);
            localityBar = view.FindViewById<SubTextControl>(Resource.Id.localityBar);
            companiesBar = view.FindViewById<SubTextControl>(Resource.Id.companiesBar);
            agentsBar = view.FindViewById<SubTextControl>(Resource.Id.agentsBar);
            nextBar = view.FindViewById(Resource.Id.nextBar);
            nextBarText = view.FindViewById<TextView>(Resource.Id.nextBarText);
            messages = view.FindViewById<TextView>(Resource.Id.tvMessages);

            // The category, companies and agents bars get no click handler here.
            titleBar.Click += Title_Clicked;
            descriptionBar.Click += Description_Clicked;
            priceBar.Click += Price_Clicked;
            TelephoneBar.Click += Tel_Clicked;
            dateRegBar.Click += DateRegistered_Clicked;
            mileageBar.Click += Mileage_Clicked;
            engineSizeBar.Click += EngineSize_Clicked;
            conditionBar.Click += Condition_Clicked;
            makeBar.Click += Make_Clicked;
            modelBar.Click += Model_Clicked;
            fuelBar.Click += Fuel_Clicked;
            transmissionBar.Click += Transmission_Clicked;
            doorsBar.Click += Doors_Clicked;
            importBar.Click += Imported_Clicked;
            propertyTypeBar.Click += PropertyType_Clicked;
            bedroomsBar.Click += Bedrooms_Clicked;
            finishLevelBar.Click += FinishLevel_Clicked;
            gardenBar.Click += Garden_Clicked;
            poolBar.Click += Pool_Clicked;
            localityBar.Click += Locality_Clicked;

            // Runs last, so every bar is already bound when its subtitle and lock state are set.
            updateText();
        }

        /// <summary>
        /// Checks the form with the server: the listing as it would be saved goes to ValidateListing,
        /// and true means the server lets it proceed.
        /// </summary>
        async System.Threading.Tasks.Task<bool> finalNextClicked()
        {
            // The argument true matches the one DoneClicked uses for the upload, so the server
            // checks the same shape that gets saved.
            var definition = Model.ToListingDefinition(true);
            // The call is awaited; callers must await it before acting on the result, as
            // NextClicked and DoneClicked do.
            var (status, result) = await ClientFact.FetchPage(AuthorizationProvider.Get(Activity), 0, RealHostActivity).ValidateListing(definition);
            // A failed request leaves a fresh ValidateResults, so only the generic error shows.
            return ShowValidateResults(status == HttpStatusCode.OK && result != null ? result : new ValidateResults());
        }

        /// <summary>
        /// The server's errors show above the form, as the sign-up shows them; they go when it lets
        /// the listing proceed.
        /// </summary>
        bool ShowValidateResults(ValidateResults results)
        {
            // CanProceed alone decides the outcome. Any earlier error text is cleared, whether or
            // not errors were being shown.
            if (results.CanProceed)
            {
                Helpers.ClearErrors(messages);
                return true;
            }

            // Once the form was submitted (Next, Done), a check after a field's change shows them too.
            if (Model.PreviouslyValidated)
            {
                // Only the Error text of each result is shown, in the order the server returned
                // them.
                Helpers.ShowErrors(messages, false, results.Results.Select(val => val.Error).ToArray());
            }
            // The result is false even when the errors stay hidden, so a field change before the
            // first Next or Done still fails quietly.
            return false;
        }
    }
}
