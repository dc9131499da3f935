// Resource ids, kept by hand as Xamarin projects kept their Resource.designer.cs; the layouts,
// menus and values under Resources/ use these names. Literal ids in the code keep their values.
namespace mp
{
	public partial class Resource
	{
		public partial class Animation
		{
			public const int screenleft = 2130771968;
			public const int screenright = 2130771969;
			public const int slide_in_right = 2130771970;
			public const int slide_out_left = 2130771971;
		}

		public partial class Attribute
		{
			public const int hint = 2130968576;
			public const int imagePadding = 2130968577;
			public const int imageSize = 2130968578;
			public const int imageSource = 2130968579;
			public const int imageText = 2130968580;
			public const int imageTextColor = 2130968581;
			public const int sct_padding_hor = 2130968582;
			public const int sct_padding_vert = 2130968583;
			public const int sct_subtitle = 2130968584;
			public const int sct_subtitle_color = 2130968585;
			public const int sct_title = 2130968586;
			public const int sgi_checked = 2130968587;
			public const int sgi_label = 2130968588;
			public const int tgc_checked = 2130968589;
			public const int tgc_padding_hor = 2130968590;
			public const int tgc_padding_vert = 2130968591;
			public const int tgc_title = 2130968592;
		}

		public partial class Color
		{
			public const int accentColor = 2131099648;
			public const int gridSelected = 2131099649;
			public const int mp_blue = 2131099650;
			public const int White = 2131099651;
		}

		public partial class Dimension
		{
			public const int standard_105 = 2131165184;
			public const int standard_55 = 2131165185;
		}

		public partial class Drawable
		{
			public const int cancel = 2131230720;
			public const int category_icon_bg_1 = 2131230821;
			public const int category_icon_bg_2 = 2131230817;
			public const int category_icon_bg_3 = 2131230820;
			public const int category_icon_bg_default = 2131230818;
			public const int check_true = 2131230721;
			public const int exclamationmarkcircle = 2131230722;
			public const int gridSelected = 2131230723;
			public const int icn_check_light = 2131230724;
			public const int LargeIcon = 2131230725;
			public const int listselectorsectionbackground = 2131230726;
			public const int listview_divider = 2131230727;
			public const int lockimage = 2131230728;
			public const int no_image = 2131231095;
			public const int no_image_bg = 2131231097;
			public const int no_image_circ = 2131231096;
			public const int no_profile_image = 2131230945;
			public const int no_profile_image_bg = 2131230946;
			public const int placeholder_image = 2131231112;
			public const int section_icon_1 = 2131231064;
			public const int section_icon_2 = 2131231063;
			public const int section_icon_3 = 2131231066;
			public const int section_icon_4 = 2131231065;
			public const int serviceerror = 2131230729;
		}

		public partial class Id
		{
			public const int about_frame = 2131296256;
			public const int accountName = 2131296257;
			public const int action_deleteicon = 2131296258;
			public const int action_edit = 2131296329;
			public const int action_markdeleteicon = 2131296259;
			public const int action_rotatedicon = 2131296260;
			public const int action_rotateticon = 2131296261;
			public const int action_save = 2131296326;
			public const int action_search = 2131296262;
			public const int ad_name = 2131296263;
			public const int adView = 2131296264;
			public const int adView_Bottom_JobDetails = 2131296265;
			public const int adView_Top_JobDetails = 2131296266;
			public const int adView_TopSmart_JobDetails = 2131296267;
			public const int agenciesOnlyCancel = 2131296268;
			public const int agenciesOnlyOK = 2131296269;
			public const int amount = 2131296270;
			public const int amount_text_view = 2131296271;
			public const int app_bar_layout = 2131296272;
			public const int back = 2131296273;
			public const int balance = 2131296274;
			public const int banner = 2131296275;
			public const int billboardCancelX = 2131296276;
			public const int billboardLater = 2131296277;
			public const int billboardNo = 2131296278;
			public const int bNext = 2131296279;
			public const int boom_tabs = 2131296280;
			public const int btn_apply = 2131296281;
			public const int btn_cancel = 2131296282;
			public const int btn_code_continue = 2131297268;
			public const int btn_continue = 2131296537;
			public const int btnAlternative = 2131296283;
			public const int btnBack = 2131296284;
			public const int btnBusAccount = 2131296285;
			public const int btnCancel = 2131296286;
			public const int btnCancelOutAbout = 2131296287;
			public const int btnContinueLogin = 2131296288;
			public const int btnNext = 2131296289;
			public const int btnprimaryActtion = 2131296290;
			public const int btnResetPassword = 2131296291;
			public const int btnSubmit = 2131296292;
			public const int btnTryAgain = 2131296293;
			public const int buttonCancel = 2131296294;
			public const int buttonPay = 2131296295;
			public const int cancelButton = 2131296296;
			public const int cancelLayout = 2131296297;
			public const int caption = 2131296298;
			public const int categories_tablayout = 2131296299;
			public const int categories_viewpager = 2131296300;
			public const int check_billing = 2131296301;
			public const int checked_mark = 2131296302;
			public const int chkHideNumber = 2131296303;
			public const int CloseButtonDialog = 2131296304;
			public const int comp_logo = 2131296305;
			public const int confirmButton = 2131296306;
			public const int confirmLayout = 2131296307;
			public const int container = 2131296308;
			public const int coupon_line = 2131296309;
			public const int couponCode = 2131296310;
			public const int covering_letter = 2131296311;
			public const int currentGold = 2131296312;
			public const int currentSilver = 2131296313;
			public const int cv_options = 2131296314;
			public const int date = 2131296315;
			public const int dateText = 2131296316;
			public const int deletemylisting = 2131296317;
			public const int desc = 2131296318;
			public const int dialog_image = 2131296713;
			public const int dialog_message = 2131296866;
			public const int dialog_title = 2131297219;
			public const int discount_fee_line = 2131296319;
			public const int discount_line = 2131296320;
			public const int discountFee = 2131296321;
			public const int doneButton = 2131296322;
			public const int drawer_layout = 2131296510;
			public const int drillDownArea = 2131296323;
			public const int edit = 2131296324;
			public const int edit_btnCancel = 2131296325;
			public const int edit_btnSave = 2131296327;
			public const int edit_textEntry = 2131296328;
			public const int edit_txtCaption = 2131296330;
			public const int editinputValue = 2131296331;
			public const int editsortdate649 = 2131296332;
			public const int editsortpricehigh = 2131296333;
			public const int editsortpricelow = 2131296334;
			public const int editText = 2131296335;
			public const int edtEmailAddress = 2131296336;
			public const int education_level = 2131296337;
			public const int email = 2131296338;
			public const int employment_status = 2131296339;
			public const int errorText = 2131296340;
			public const int et_code = 2131297269;
			public const int ExtraDetailsPremiumActivity = 2131296341;
			public const int fabAddFile = 2131296342;
			public const int fabCamera = 2131296343;
			public const int fabViewPhoto = 2131296344;
			public const int fee_text_view = 2131296345;
			public const int feedbackArea = 2131296346;
			public const int feedbackButton = 2131296347;
			public const int feedbackInput = 2131296348;
			public const int feedbackLater = 2131296349;
			public const int feedbackPrompt = 2131296350;
			public const int feedbackSend = 2131296351;
			public const int filter_drawer = 2131296512;
			public const int fragment_select_list_container = 2131296352;
			public const int frame_container = 2131296353;
			public const int hidePassword = 2131296354;
			public const int Home = 2131296355;
			public const int house = 2131296356;
			public const int iconError = 2131296357;
			public const int image = 2131296358;
			public const int image_text = 2131296359;
			public const int imageView = 2131296360;
			public const int impersonateUser = 2131296361;
			public const int imvErrorIcon = 2131296362;
			public const int imvsuccessicon = 2131296363;
			public const int imvWarningIcon = 2131296364;
			public const int innerFragment = 2131296365;
			public const int inputFieldSuffix = 2131296366;
			public const int ItemDetailsPhotosActivity = 2131296367;
			public const int iv_lock = 2131296722;
			public const int iv_unlock = 2131296721;
			public const int ivImage = 2131296749;
			public const int job_name = 2131296368;
			public const int labelText = 2131296369;
			public const int layoutContent = 2131296370;
			public const int layoutFooter = 2131296371;
			public const int layoutNotApproved = 2131296372;
			public const int layoutsuccessmessage = 2131296373;
			public const int linearFeaturedSubmitted = 2131296374;
			public const int linearLayoutcontainer = 2131296375;
			public const int linearTopupLayout = 2131296376;
			public const int linkProgress = 2131296377;
			public const int linkWrapper = 2131296378;
			public const int linProp = 2131296379;
			public const int listings_edit_pane2_checkbox_holder = 2131296380;
			public const int listings_edit_recycler_view_holder = 2131296381;
			public const int listvwpropvalues = 2131296382;
			public const int ll_attempts_left = 2131296816;
			public const int ll_no_results = 2131296843;
			public const int llSubTextHost = 2131296383;
			public const int llToggleHost = 2131296384;
			public const int locality = 2131296385;
			public const int loggedOnArea = 2131296386;
			public const int manage_listings_search_close_button = 2131296387;
			public const int manage_listings_search_filter_clear_button = 2131296388;
			public const int manage_listings_search_options_button = 2131296389;
			public const int ml_header_left_buttons = 2131296390;
			public const int more_less = 2131296391;
			public const int msgFabContainer = 2131296392;
			public const int msgMorePicsNeeded = 2131296393;
			public const int msgNoPics = 2131296394;
			public const int my_listings_counts1 = 2131296395;
			public const int my_listings_counts2 = 2131296396;
			public const int my_listings_counts2_sep = 2131296397;
			public const int my_listings_edit_buttons = 2131296398;
			public const int my_listings_edit_cancel_button = 2131296399;
			public const int my_listings_edit_finish_button = 2131296400;
			public const int my_listings_edit_relist_button = 2131296401;
			public const int my_listings_edit_select_all = 2131296402;
			public const int my_listings_edit_selected_count = 2131296403;
			public const int my_listings_expired_holder = 2131296404;
			public const int my_listings_extra = 2131296405;
			public const int my_listings_extra_counts = 2131296406;
			public const int my_listings_filter = 2131296407;
			public const int my_listings_relist_only = 2131296408;
			public const int my_listings_sub_max_RELIST = 2131296409;
			public const int my_listings_tab_manage = 2131296410;
			public const int my_listings_tab_past_listings = 2131296411;
			public const int mylistings_sort_menu_price_high = 2131296412;
			public const int mylistings_sort_menu_price_low = 2131296413;
			public const int mylistings_sort_menu_submitted = 2131296414;
			public const int name = 2131296415;
			public const int nameText = 2131296416;
			public const int nav_change_password = 2131296417;
			public const int nav_current_activity = 2131296418;
			public const int nav_drawer = 2131296511;
			public const int nav_login = 2131296419;
			public const int nav_page_settings = 2131296420;
			public const int nav_view = 2131296421;
			public const int need_analysis_container_view = 2131296422;
			public const int need_analysis_text_view = 2131296423;
			public const int need_free_container_view = 2131296424;
			public const int need_sales_tax_container_view = 2131296425;
			public const int notLoggedOnArea = 2131296426;
			public const int OkButton = 2131296427;
			public const int open_files = 2131296428;
			public const int originalFee = 2131296429;
			public const int paneHeading = 2131296430;
			public const int paypalCheckCancel = 2131296431;
			public const int paypalCheckCancelLayout = 2131296432;
			public const int paypalCheckConfirm = 2131296433;
			public const int paypalCheckLayout = 2131296434;
			public const int pdflink = 2131296435;
			public const int photoslistview = 2131296436;
			public const int postcode = 2131296437;
			public const int profileImage = 2131296438;
			public const int Progress = 2131296752;
			public const int propertysellertype_buttoncontinue = 2131296439;
			public const int propertysellertype_labelsenttodeveloper = 2131296440;
			public const int propertysellertype_radiobuttonagent = 2131296441;
			public const int propertysellertype_radiobuttonbroker = 2131296442;
			public const int propertysellertype_radiobuttondeveloper = 2131296443;
			public const int propertysellertype_radiobuttonmainagency = 2131296444;
			public const int propertysellertype_radiobuttonowner = 2131296445;
			public const int propHint = 2131296446;
			public const int radioButtonSingleFee = 2131296447;
			public const int radioGroup = 2131296448;
			public const int radioGroupSuffix = 2131296449;
			public const int ReadIndicator = 2131296753;
			public const int resetButton = 2131296450;
			public const int restricted_number_msg = 2131296451;
			public const int sales_tax_text_view = 2131296452;
			public const int search_src_text = 2131296453;
			public const int seekBarExcl = 2131296454;
			public const int select_list_base_empty = 2131296455;
			public const int SelectionOptionsLayout = 2131296456;
			public const int selector_list = 2131296457;
			public const int SevenDays = 2131296458;
			public const int SevenDaysRadio = 2131296459;
			public const int starLeft = 2131296460;
			public const int starMid = 2131296461;
			public const int starRight = 2131296462;
			public const int street = 2131296463;
			public const int switch_toggle = 2131296464;
			public const int tb_watched_listings = 2131297157;
			public const int tbCompany = 2131296465;
			public const int tbEmail = 2131296466;
			public const int tbFullName = 2131296467;
			public const int tbMobileNumber = 2131296468;
			public const int tel = 2131296469;
			public const int telephone = 2131296470;
			public const int terms = 2131296471;
			public const int text = 2131296472;
			public const int TextActiveUntil = 2131296473;
			public const int TextCreditAvailable = 2131296474;
			public const int TextCreditFromFeatured = 2131296475;
			public const int TextOpenTopUp = 2131296476;
			public const int TextToPaySum = 2131296477;
			public const int textViewAmountId = 2131296478;
			public const int textViewAmountPaid = 2131296479;
			public const int textViewDate = 2131296480;
			public const int textViewExcl = 2131296481;
			public const int textViewIncl = 2131296482;
			public const int textViewItemName = 2131296483;
			public const int textViewOrderNumber = 2131296484;
			public const int textViewStatus = 2131296485;
			public const int thanksOK = 2131296486;
			public const int thanksPrompt = 2131296487;
			public const int ThreeDaysLayout = 2131296488;
			public const int ThreeDaysRadio = 2131296489;
			public const int titleText = 2131296490;
			public const int total_text_view = 2131296491;
			public const int tv_error = 2131296638;
			public const int tv_info = 2131296492;
			public const int tv_phone_number = 2131296979;
			public const int tv_resend = 2131297270;
			public const int tv_validation_message = 2131297150;
			public const int tv_validation_status = 2131297187;
			public const int tvDescription = 2131296493;
			public const int tvMessage = 2131296750;
			public const int tvMessages = 2131296494;
			public const int tvName = 2131296751;
			public const int tvSignIn = 2131296495;
			public const int tvTime = 2131296754;
			public const int txtError = 2131296496;
			public const int txtFB = 2131296497;
			public const int txtLink = 2131296498;
			public const int txtMessage = 2131296499;
			public const int txtSubTitle = 2131296500;
			public const int txtTitle = 2131296501;
			public const int txtToggleTitle = 2131296502;
			public const int txtValue = 2131296503;
			public const int txtVersionAndBuild = 2131296504;
			public const int updateArea = 2131296505;
			public const int viewpager = 2131296506;
			public const int viewpager0001 = 2131296507;
			public const int viewPassword = 2131296508;
			public const int watched_pager = 2131296963;
			public const int wizardLayout = 2131296509;
		}

		public partial class Layout
		{
			public const int activity_main = 2131492934;
			public const int activityAbout = 2131492864;
			public const int activityEmpty = 2131492865;
			public const int adapter_item_select_list_container_item = 2131492866;
			public const int add_listing_get_section = 2131492980;
			public const int AddListingCreateLayout = 2131492867;
			public const int AddListingLayout = 2131492868;
			public const int agencies_only_layout = 2131492869;
			public const int billboard_layout = 2131492870;
			public const int CategoriesBrowseFragment = 2131492871;
			public const int controlSubText = 2131492872;
			public const int controlToggle = 2131492873;
			public const int expanding_textview = 2131492874;
			public const int FeaturedLinksDialog = 2131492875;
			public const int feedback_fragment = 2131492876;
			public const int frag_watchedlistings_page = 2131492877;
			public const int fragment_about = 2131492878;
			public const int fragment_add_listing_get_category = 2131492879;
			public const int fragment_add_listing_get_pricing = 2131492880;
			public const int fragment_addlisting_getphotos_v3 = 2131492881;
			public const int fragment_applyjob = 2131492882;
			public const int fragment_checkout = 2131492883;
			public const int fragment_dialog_single_string = 2131492884;
			public const int fragment_forgotpassword = 2131492885;
			public const int fragment_home = 2131492886;
			public const int fragment_inputvalue = 2131492887;
			public const int fragment_jobdetails = 2131492888;
			public const int fragment_jobfilters = 2131492889;
			public const int fragment_jobs = 2131492890;
			public const int fragment_listingfilters = 2131492891;
			public const int fragment_listingfilterscontainer = 2131492892;
			public const int fragment_listings_list = 2131492893;
			public const int fragment_listingsortcontainer = 2131492894;
			public const int fragment_my_listings = 2131492895;
			public const int fragment_myaccount = 2131492896;
			public const int fragment_payment = 2131492897;
			public const int fragment_price_range = 2131492898;
			public const int fragment_reset_password = 2131492899;
			public const int fragment_search = 2131492900;
			public const int fragment_select_list_container = 2131492901;
			public const int fragment_selectlist = 2131492902;
			public const int fragment_validate_mobile = 2131492903;
			public const int FragmentCategories = 2131492904;
			public const int FragmentPhotos = 2131492905;
			public const int FragmentPropertySellerType = 2131492906;
			public const int FragmentSelectListBase = 2131492907;
			public const int generic_fragment = 2131492908;
			public const int icon_button = 2131492909;
			public const int item_spec = 2131492910;
			public const int ItemDetailsImageLayout = 2131493050;
			public const int ItemDetailsLayout = 2131492911;
			public const int layout_string_dialog = 2131492912;
			public const int listitem_account = 2131492913;
			public const int MyOrdersFragmentLayout = 2131492914;
			public const int nav_main_fragment = 2131492915;
			public const int OrdersFragmentOrderRow = 2131492916;
			public const int pageaddlistinggetdetails = 2131492917;
			public const int PageInner_MyListings = 2131492918;
			public const int password_text = 2131492919;
			public const int review_input_layout = 2131492920;
			public const int rvmessages_row = 2131492921;
			public const int rvmessages_row_received = 2131492922;
			public const int search_suggestion_list_item = 2131492923;
			public const int select_radio_item = 2131492924;
			public const int select_radio_layout = 2131492925;
			public const int signup1 = 2131492926;
			public const int signup2 = 2131492927;
			public const int signup_final = 2131492928;
			public const int simple_message = 2131492929;
			public const int sqGridImageView = 2131492930;
			public const int star_rating_layout = 2131492931;
			public const int validate_mobile_step2 = 2131493013;
			public const int validate_mobile_step3 = 2131493014;
			public const int validatemobile1 = 2131492932;
			public const int waiting = 2131492933;
			public const int watched_listings = 2131493015;
		}

		public partial class Menu
		{
			public const int listview_item_my_listing_menu = 2131623936;
			public const int listview_item_others_listing_menu = 2131623937;
			public const int menu_mylistings_pane1 = 2131623938;
			public const int menu_mylistings_pane2 = 2131623939;
			public const int menu_search = 2131623940;
			public const int menu_watched_listings = 2131558415;
			public const int menu_watched_listings_edit = 2131558416;
			public const int mylistings_sort_menu = 2131623941;
		}

		public partial class Raw
		{
			public const int notification = 2131820544;
			public const int notificationsoft = 2131820545;
		}

		public partial class String
		{
			public const int accountType = 2131886080;
			public const int add_listing_checkout_button = 2131886081;
			public const int add_listing_checkout_coupon_label = 2131886082;
			public const int addlist_get_btns = 2131886083;
			public const int addlist_set_btns = 2131886084;
			public const int addlist_txt_disabled = 2131886085;
			public const int addlist_txt_enabled = 2131886086;
			public const int AmountPaid = 2131886087;
			public const int ANY = 2131886088;
			public const int app_name = 2131886146;
			public const int authTokenType = 2131886089;
			public const int ChoosePaymentMethod = 2131886152;
			public const int ChoosePaymentMethodExt = 2131886153;
			public const int connecting_server_error = 2131886090;
			public const int credit_1_2f = 2131886091;
			public const int cv_options_select_file = 2131886092;
			public const int DateFormatLarge = 2131886093;
			public const int DialogAlertTitle = 2131886094;
			public const int edit_mode_selected_count = 2131886095;
			public const int Err_ApplyJob_Generic = 2131886096;
			public const int error_getting_order_details = 2131886097;
			public const int error_logging_in_with_facebook = 2131886098;
			public const int ErrorGeneral = 2131886099;
			public const int ErrorRetrievingListings = 2131886153;
			public const int ErrorTransactionConfirm = 2131886100;
			public const int facebook_login_was_cancelled = 2131886101;
			public const int featured_now = 2131886102;
			public const int featured_now2 = 2131886103;
			public const int Feedback_Email_Not_Valid = 2131886104;
			public const int Feedback_Email_Required = 2131886105;
			public const int Feedback_Name_Required = 2131886106;
			public const int Feedback_Phone_Required = 2131886107;
			public const int feedback_send_message_cmf = 2131886108;
			public const int feedback_send_message_failed = 2131886109;
			public const int fglst_finished = 2131886110;
			public const int fglst_work = 2131886111;
			public const int filters = 2131886112;
			public const int filters_newtositeselected = 2131886113;
			public const int forgotpassworderrorgeneric = 2131886114;
			public const int forgotpassworderrorinvalidemail = 2131886115;
			public const int frag_walkthrough_getphotos_txt_nophotos = 2131886116;
			public const int frag_walkthrough_getphotos_txt_threepics = 2131886117;
			public const int fragm_oncreateview = 2131886118;
			public const int fragm_onviewstaterestored = 2131886119;
			public const int init_contact = 2131886120;
			public const int init_descr = 2131886121;
			public const int init_title = 2131886122;
			public const int init_vehmake = 2131886123;
			public const int init_vehmodel = 2131886124;
			public const int label_listings_count = 2131886125;
			public const int LabelListingLabelForAgent = 2131886151;
			public const int LabelListingLabelForBroker = 2131886152;
			public const int LabelListingLabelForOwner = 2131886150;
			public const int LESS_THAN_14_DAYS = 2131886126;
			public const int LESS_THAN_3_DAYS = 2131886127;
			public const int LESS_THAN_7_DAYS = 2131886128;
			public const int ListingPaymayFailBulk = 2131886150;
			public const int ListingPayPrice = 2131886151;
			public const int loading = 2131886147;
			public const int logged_in = 2131886129;
			public const int maincopysuccess = 2131886130;
			public const int maincopyuccessnotapprove = 2131886131;
			public const int MoneyStringFormat = 2131886132;
			public const int more = 2131886154;
			public const int MyAccountNoPDFReader = 2131886133;
			public const int national_go_url = 2131886149;
			public const int no_orders_placed = 2131886134;
			public const int NoItems = 2131886135;
			public const int OrderNumber = 2131886136;
			public const int Permission_OpenCVFileRequired = 2131886137;
			public const int Permission_Required = 2131886138;
			public const int selecta_utent = 2131886139;
			public const int SignupBusAccount = 2131886140;
			public const int SignupPersAccount = 2131886141;
			public const int title_login = 2131886148;
			public const int unexpectected_error_logging_in = 2131886142;
			public const int unlinked_account_error_1 = 2131886143;
			public const int unlinked_account_error_2 = 2131886144;
			public const int wrong_credentials = 2131886145;
		}

		public partial class Style
		{
			public const int DialogTheme = 2131886323;
			public const int SectionListItemText = 2131886377;
		}

		public partial class Styleable
		{
			public static int[] ExpandingTextView = new int[] { 0x0101014F };
			public const int ExpandingTextView_android_text = 0;
			public static int[] IconButtonControl = new int[] { 0x7F040003, 0x7F040004 };
			public const int IconButtonControl_imageSource = 0;
			public const int IconButtonControl_imageText = 1;
			public static int[] ItemSpecControl = new int[] { 0x7F040001, 0x7F040002, 0x7F040003, 0x7F040004, 0x7F040005 };
			public const int ItemSpecControl_imagePadding = 0;
			public const int ItemSpecControl_imageSize = 1;
			public const int ItemSpecControl_imageSource = 2;
			public const int ItemSpecControl_imageText = 3;
			public const int ItemSpecControl_imageTextColor = 4;
			public static int[] PasswordEditText = new int[] { 0x7F040000 };
			public const int PasswordEditText_hint = 0;
			public static int[] SquareGridImageControl = new int[] { 0x7F04000B, 0x7F04000C };
			public const int SquareGridImageControl_sgi_checked = 0;
			public const int SquareGridImageControl_sgi_label = 1;
			public static int[] SubTextControl = new int[] { 0x7F040006, 0x7F040007, 0x7F040008, 0x7F040009, 0x7F04000A };
			public const int SubTextControl_sct_padding_hor = 0;
			public const int SubTextControl_sct_padding_vert = 1;
			public const int SubTextControl_sct_subtitle = 2;
			public const int SubTextControl_sct_subtitle_color = 3;
			public const int SubTextControl_sct_title = 4;
			public static int[] ToggleControl = new int[] { 0x7F04000D, 0x7F04000E, 0x7F04000F, 0x7F040010 };
			public const int ToggleControl_tgc_checked = 0;
			public const int ToggleControl_tgc_padding_hor = 1;
			public const int ToggleControl_tgc_padding_vert = 2;
			public const int ToggleControl_tgc_title = 3;
		}

		public partial class Xml
		{
		}
	}
}
