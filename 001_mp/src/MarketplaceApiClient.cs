/*
 * Wraps a marketplace web API as one typed async method per call, covering user details, listings,
 * sign-up and validation, push tokens, payments, orders and checkout. Each method builds a URL by
 * appending a looked-up path, and sometimes a query string, to the inherited apiPrefix. It then
 * hands off to a base-class helper: GetJsonAsync or PostFormJsonAsync for a typed reply, or
 * SendContentAsync or PostJsonAsync when only the status code is used. Typed replies come back as
 * a tuple of status code and deserialized body. The class keeps no state of its own beyond what
 * the base constructor stores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Http;
using System.Xml.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalmeMex;
using System.Web;

public class MarketplaceApiClient : ApiClient
{
	/// <summary>
	/// Passes every argument to the base class and adds nothing, so the HTTP client, host, port,
	/// options and cancellation token all live in ApiClient.
	/// </summary>
	public MarketplaceApiClient (HttpClient client, String host, int port, ApiOptions options, CancellationToken cancelToken) : base(client, host, port, options, cancelToken)
	{
	}

	public async Task<Tuple<HttpStatusCode, UserDetailsBasic>> GetUserDetailsBasic()
	{
		String url = apiPrefix + StringLookup.GetString(21611);
		return await GetJsonAsync<UserDetailsBasic> (url);
	}

	public async Task<Tuple<HttpStatusCode, UserDetailsResponse>> GetUserDetails()
	{
		String url = apiPrefix + StringLookup.GetString(21625);
		return await GetJsonAsync<UserDetailsResponse> (url);
	}

	/// <summary>
	/// Serializes the request, posts it, and keeps only the status from the reply. The Boolean is
	/// true only when the status is exactly OK, so a 204 or 201 reply yields false even though it
	/// is a success code.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, Boolean>> PostUserDetails( PostUserDetailsRequest request )
	{
		String url = apiPrefix + StringLookup.GetString(21580);
		// Passing explicit settings with a plain DefaultContractResolver overrides any resolver
		// from global JsonConvert default settings, so property names are written as declared.
		var settings = new JsonSerializerSettings {
			ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver ()
		};
		var requestJson = JsonConvert.SerializeObject (request, settings);

		var responseData = await SendContentAsync(url, requestJson, RequestDefaults.DefaultOptions, null, null, null, null);
		var response = responseData.StatusCode;
		try
		{
			return new Tuple<HttpStatusCode, Boolean>(responseData.StatusCode, (response == HttpStatusCode.OK) );
		}
		catch
		{
			return new Tuple<HttpStatusCode, Boolean>(responseData.StatusCode, false );
		}
	}

	/// <summary>
	/// The `new` modifier hides a base-class member of the same name. This version fetches a
	/// PropertySellerInfo from a looked-up path.
	/// </summary>
	public new async Task<Tuple<HttpStatusCode, PropertySellerInfo>> IsCancelled()
	{
		String url = apiPrefix + StringLookup.GetString(21599);
		return await GetJsonAsync<PropertySellerInfo> (url);
	}

	public async Task<Tuple<HttpStatusCode, SimpleBooleanResult>> SetPropertySellerInfo( SetPropertySellerInfoRequest request )
	{
		String url = apiPrefix + StringLookup.GetString(21687);
		// Uses the same explicit-resolver settings as PostUserDetails, whereas most other posts in
		// this class serialize with the global defaults.
		var settings = new JsonSerializerSettings {
			ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver ()
		};
		var requestJson = JsonConvert.SerializeObject (request, settings);

		return await PostFormJsonAsync<SimpleBooleanResult> (url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	/// <summary>
	/// Only the status code is returned. Any response body from SendContentAsync is discarded.
	/// </summary>
	public async Task<HttpStatusCode> UploadProfilePicture(ProfilePictureRequest request)
	{
		String url = apiPrefix + StringLookup.GetString(21647);

		var requestJson = JsonConvert.SerializeObject (request);

		var response = await SendContentAsync(url, requestJson, RequestDefaults.DefaultOptions, null, null, null, null);

		return response.StatusCode;
	}

	/// <summary>
	/// Hides the base member of the same name and fetches the user's sections as a
	/// UserSectionsResponse.
	/// </summary>
	public new async Task<Tuple<HttpStatusCode, UserSectionsResponse>> ResumeRequests()
	{
		String url = apiPrefix + StringLookup.GetString(21659);
		return await GetJsonAsync<UserSectionsResponse>(url);
	}

	public async Task<Tuple<HttpStatusCode, UserListingResults>> GetMyListings( long accountid, int page, int pageSize, MyListingsViewMode viewMode, MyListingsSortMode sortMode, string q )
	{
		// ParseQueryString on an empty string gives an empty, URL-encoding collection. Its
		// ToString joins the pairs as key=value&key=value in the order they were added, with no
		// leading question mark.
		var query = HttpUtility.ParseQueryString (string.Empty);
		query.Add (StringLookup.GetString(21741), accountid.ToString ());
		query.Add (StringLookup.GetString(21749), page.ToString ());
		query.Add (StringLookup.GetString(21759), pageSize.ToString ());
		// Both enums are sent as their integer values, not as their names.
		query.Add (StringLookup.GetString(21753), ((int)viewMode).ToString());
		query.Add (StringLookup.GetString(21696), ((int)sortMode).ToString());
		query.Add (StringLookup.GetString(21719), q);

		String url = apiPrefix + StringLookup.GetString(21712) + query.ToString ();
		return await GetJsonAsync<UserListingResults> (url);
	}

	/// <summary>
	/// Hides the base member of the same name and fetches a JobApplicantProfile from a looked-up
	/// path.
	/// </summary>
	public new async Task<Tuple<HttpStatusCode, JobApplicantProfile>> GetBearerToken()
	{
		String url = apiPrefix + StringLookup.GetString(22305);
		return await this.GetJsonAsync<JobApplicantProfile>(url);
	}

	/// <summary>
	/// ValidateSignUp and SignUp take the same SignUpData and serialize it identically. They differ
	/// only in the target path and the reply type.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, ValidateResults>> ValidateSignUp(SignUpData data )
	{
		String url = apiPrefix + StringLookup.GetString(22328);
		var requestJson = JsonConvert.SerializeObject (data);
		return await this.PostFormJsonAsync<ValidateResults>(url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	public async Task<Tuple<HttpStatusCode, SignUpResult>> SignUp(SignUpData data)
	{
		String url = apiPrefix + StringLookup.GetString(22292);
		var requestJson = JsonConvert.SerializeObject (data);
		return await this.PostFormJsonAsync<SignUpResult> (url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	public async Task<Tuple<HttpStatusCode, ActivateAccountResult>> ActivateAccount( ActivateAccountRequest request)
	{
		String url = apiPrefix + StringLookup.GetString(22296);
		var requestJson = JsonConvert.SerializeObject (request);
		return await this.PostFormJsonAsync<ActivateAccountResult> (url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	public async Task<Tuple<HttpStatusCode, SimpleBooleanResult>> ValidateEmail(ValidateEmailRequest request)
	{
		String url = apiPrefix + StringLookup.GetString(22387);

		var requestJson = JsonConvert.SerializeObject (request);
		return await this.PostFormJsonAsync<SimpleBooleanResult> (url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	public async Task<Tuple<HttpStatusCode, ListingResults>> GetListings( int page, int pageSize )
	{
		var query = HttpUtility.ParseQueryString (string.Empty);
		query.Add (StringLookup.GetString(22336), page.ToString ());
		query.Add (StringLookup.GetString(22346), pageSize.ToString ());

		// For example, page 2 and pageSize 20 produce the two pairs with values 2 and 20, appended
		// directly after the looked-up path.
		String url = apiPrefix + StringLookup.GetString(22356) + query.ToString ();
		return await this.GetJsonAsync<ListingResults> (url);
	}

	public async Task<Tuple<HttpStatusCode, ListItem>> GetListingItem( long itemId )
	{
		// The looked-up string is a format template, and itemId is substituted into it rather than
		// sent as a query parameter.
		String url = apiPrefix + string.Format( StringLookup.GetString(22446), itemId );
		return await this.GetJsonAsync<ListItem> (url);
	}

	public async Task<HttpStatusCode> RegisterPushToken( RegisterPushTokenRequest request )
	{
		String url = apiPrefix + StringLookup.GetString(22406);
		var requestJson = JsonConvert.SerializeObject (request);
		var result = await this.SendContentAsync (url, requestJson, RequestDefaults.DefaultOptions, null, null, null, null);

		return result.StatusCode;
	}

	public async Task<HttpStatusCode> UnregisterPushToken( String token )
	{
		String url = apiPrefix + StringLookup.GetString(22431);
		var request = new PushToken { Token = token};
		// Unlike RegisterPushToken, this passes the PushToken object itself to PostJsonAsync
		// instead of a pre-serialized JSON string.
		var result = await this.PostJsonAsync (url, request, null);
		return result.StatusCode;
	}

	/// <summary>
	/// The guid travels in the query string here. ValidateMobile and CompleteMobileValidation send
	/// it in the JSON body instead.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, MobileValidationStatusResult>> GetMobileValidationStatus( String mpguid )
	{
		var query = HttpUtility.ParseQueryString(string.Empty);
		query.Add (StringLookup.GetString(22506), mpguid);

		String url = apiPrefix + StringLookup.GetString(22515) + query.ToString();
		return await this.GetJsonAsync<MobileValidationStatusResult> (url);
	}

	public async Task<Tuple<HttpStatusCode, ValidateMobileResult>> ValidateMobile( String mpguid, String number )
	{
		var request = new ValidateMobileRequest{ MPGuid = mpguid, Number = number};
		String url = apiPrefix + StringLookup.GetString(22486);
		return await this.PostFormJsonAsync<ValidateMobileResult> (url, JsonConvert.SerializeObject(request), RequestDefaults.DefaultOptions, null);
	}

	/// <summary>
	/// Second step of mobile validation: it sends the same guid together with the code the user
	/// received. It shares its reply type with ValidateMobile.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, ValidateMobileResult>> CompleteMobileValidation( String mpguid, String code )
	{
		var request = new ValidateMobileCompleteRequest{ MPGuid = mpguid, Code = code};
		String url = apiPrefix + StringLookup.GetString(22050);
		return await this.PostFormJsonAsync<ValidateMobileResult> (url, JsonConvert.SerializeObject(request), RequestDefaults.DefaultOptions, null);
	}

	public async Task<Tuple<HttpStatusCode, PremiumCostResult>> GetPremiumCost( EPremiumOption[] options )
	{
		var query = HttpUtility.ParseQueryString (string.Empty);
		// Each option is added under the same key, so the query repeats that key once per option,
		// for example key=1&key=3. An empty array adds nothing and leaves the URL as the bare
		// path.
		foreach (var o in options)
		{
			query.Add (StringLookup.GetString(22022), ((int)o).ToString());
		}

		String url = apiPrefix + StringLookup.GetString(22030) + query.ToString ();
		return await this.GetJsonAsync<PremiumCostResult> (url);
	}

	public async Task<Tuple<HttpStatusCode, StartTransactionResult>> StartTransaction( StartTransactionRequest request )
	{
		String url = apiPrefix + StringLookup.GetString(22117);
		var requestJson = JsonConvert.SerializeObject (request);
		return await this.PostFormJsonAsync<StartTransactionResult> (url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	/// <summary>
	/// Wraps the nonce, amount and order UID in a BTPaymentRequest. The amount is serialized as a
	/// JSON decimal number.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, SimpleBooleanResult>> PayWithBraintree( String nonce, decimal amount, String orderUID )
	{
		var request = new BTPaymentRequest { Nonce = nonce, Amount = amount, OrderUID = orderUID };
		String url = apiPrefix + StringLookup.GetString(22143);
		var requestJson = JsonConvert.SerializeObject ( request );
		return await this.PostFormJsonAsync<SimpleBooleanResult> (url, requestJson, RequestDefaults.DefaultOptions, null);
	}

	/// <summary>
	/// The defaults give the first page (index 0) with 10 entries when called without arguments.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, AccountResult>> GetAccount( int page = 0, int pageSize = 10 )
	{
		var query = HttpUtility.ParseQueryString (string.Empty);
		query.Add (StringLookup.GetString(22089), page.ToString ());
		query.Add (StringLookup.GetString(22099), pageSize.ToString ());

		String url = apiPrefix + StringLookup.GetString(22109) + query.ToString ();
		return await this.GetJsonAsync<AccountResult>(url);
	}
	
	public async Task<Tuple<HttpStatusCode, OrdersResult>> GetOrders( int page = 0, int pageSize = 10, OrderType orderType = OrderType.Purchases )
	{
		var query = HttpUtility.ParseQueryString (string.Empty);
		query.Add (StringLookup.GetString(22191), page.ToString ());
		query.Add (StringLookup.GetString(22185), pageSize.ToString ());
		// Unlike the enums in GetMyListings, orderType is sent by name. With all defaults the
		// values are 0, 10 and Purchases, in that order.
		query.Add (StringLookup.GetString(22195), orderType.ToString());

		String url = apiPrefix + StringLookup.GetString(22206) + query.ToString ();
		return await this.GetJsonAsync<OrdersResult> (url);
	}

	public async Task<Tuple<HttpStatusCode, ValidationRequiredResult>> GetValidationRequirement( EValidationReason reason )
	{
		var query = HttpUtility.ParseQueryString (string.Empty);
		// The reason is sent as its integer value.
		query.Add (StringLookup.GetString(22145), ((int)reason).ToString());

		String url = apiPrefix + StringLookup.GetString(22154) + query.ToString ();
		return await this.GetJsonAsync<ValidationRequiredResult> (url);
	}

	public async Task<Tuple<HttpStatusCode, UserPublicProfiles>> GetUserPublicProfiles()
	{
		String url = apiPrefix + StringLookup.GetString(22241);
		return await this.GetJsonAsync<UserPublicProfiles> (url);
	}

	public async Task<Tuple<HttpStatusCode, ListingExtraFieldInfo>> GetListingExtraFields(long itemId, long subCatId, long globalCatId)
	{
		var query = HttpUtility.ParseQueryString (string.Empty);
		query.Add (StringLookup.GetString(22256), itemId.ToString ());
		query.Add (StringLookup.GetString(22265), subCatId.ToString ());
		query.Add (StringLookup.GetString(22209), globalCatId.ToString ());

		String url = apiPrefix + StringLookup.GetString(22216) + query.ToString ();
		return await this.GetJsonAsync<ListingExtraFieldInfo> (url);
	}
	public async Task<Tuple<HttpStatusCode, UserBillingInfo>> GetUserBillingInfo()
	{
		String url = apiPrefix + StringLookup.GetString(22828);
		return await this.GetJsonAsync<UserBillingInfo> (url);
	}

	/// <summary>
	/// Turns any non-OK status into an empty string, so callers cannot tell a failed call from an
	/// empty reference. On OK it returns the deserialized string as-is.
	/// </summary>
	public async Task<string> GetUserReference()
	{
		String url = apiPrefix + StringLookup.GetString(22843);
		var result = await this.GetJsonAsync<string> (url);
		if (result.Item1 == HttpStatusCode.OK) 
		{
			return result.Item2;
		}
		return "";
	}

	public async Task<Tuple<HttpStatusCode, UserMessagingInfo>> GetUserMessagingInfo()
	{
		String url = apiPrefix + StringLookup.GetString(22795);
		return await this.GetJsonAsync<UserMessagingInfo> (url);
	}

	public async Task<Tuple<HttpStatusCode, List<CheckoutDetails>>> GetCheckoutDetails()
	{
		String url = apiPrefix + StringLookup.GetString(22808);
		// The body is deserialized as a list of CheckoutDetails. StartCheckout accepts one of
		// these entries.
		return await this.GetJsonAsync<List<CheckoutDetails>> (url);
	}

	/// <summary>
	/// Bundles the item id, the chosen details and the two return URLs into one
	/// StartCheckoutRequest. The URLs are passed through untouched inside the JSON body.
	/// </summary>
	public async Task<Tuple<HttpStatusCode, StartCheckoutResult>> StartCheckout(long itemId, CheckoutDetails details, string successUrl, string cancelUrl)
	{
		var requestData = new StartCheckoutRequest { ItemId = itemId, Details = details, SuccessUrl = successUrl, CancelUrl = cancelUrl };
		String url = apiPrefix + StringLookup.GetString(22899);
		var requestJson = JsonConvert.SerializeObject (requestData);
		return await this.PostFormJsonAsync<StartCheckoutResult>(url, requestJson, RequestDefaults.DefaultOptions, null);
	}
}
