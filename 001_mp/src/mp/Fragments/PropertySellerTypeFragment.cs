/*
 * Lets the user pick who sells a property from five radio buttons, then moves the posting or
 * editing flow on to its next step. When a listing from the user's own listings is being edited,
 * OnTokenAcquired loads its current seller type from the server to check the matching button. In
 * that case Continue also sends the new choice to the server before advancing. In a posting
 * activity the choice is stored on that activity instead.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
	public class PropertySellerTypeFragment : BaseFragment
	{
		RadioButton m_RadioButtonSellerOwner, m_RadioButtonSellerDeveloper, m_RadioButtonSellerBroker, m_RadioButtonSellerAgent, m_RadioButtonSellerMainAgency;
		TextView m_LabelSentToDeveloper;
		Button m_ButtonContinue;

		public static PropertySellerTypeFragment NewInstance()
		{
			return new PropertySellerTypeFragment();
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.FragmentPropertySellerType, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			m_RadioButtonSellerOwner = view.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttonowner);
			m_RadioButtonSellerDeveloper = view.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttondeveloper);
			m_RadioButtonSellerBroker = view.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttonbroker);
			m_RadioButtonSellerAgent = view.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttonagent);
			m_RadioButtonSellerMainAgency = view.FindViewById<RadioButton>(Resource.Id.propertysellertype_radiobuttonmainagency);
			m_LabelSentToDeveloper = view.FindViewById<TextView>(Resource.Id.propertysellertype_labelsenttodeveloper);
			m_ButtonContinue = view.FindViewById<Button>(Resource.Id.propertysellertype_buttoncontinue);
			m_ButtonContinue.Click += OnContinue;
		}

		public async override void OnTokenAcquired()
		{
			if (PropertyEdit.MainActivity.m_PropertyFromMyListings != null)
			{
				// Runs once the token is acquired; the seller type in the answer's second item is
				// applied only for an OK status.
				var res = await ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity).IsCancelled();

				if (res.Item1 == System.Net.HttpStatusCode.OK)
				{
					SetPropertySellerType(res.Item2.PropertySellerType);
				}
			}
		}

		async void OnContinue(object sender, System.EventArgs e)
		{
			// A posting flow keeps the choice on its activity and advances without a server call.
			var postingActivity = Activity as PropertyPostingBaseActivity;

			if (postingActivity != null)
			{
				postingActivity.m_PropertySellerType = GetPropertySellerType();
				postingActivity.GoToNextActivity();
				return;
			}
			else
			{
				var editActivity = Activity as PropertyEdit.MainActivity;

				if (editActivity != null)
				{
					// An edit saves to the server only for a listing from the user's listings. The
					// call is awaited, so the flow advances only after the request returns.
					if (PropertyEdit.MainActivity.m_PropertyFromMyListings != null)
					{
						await ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity).SetPropertySellerInfo(new SetPropertySellerInfoRequest { PropertySellerType = GetPropertySellerType() });
					}

					editActivity.GoToNextActivity();
				}
			}
		}

		/// <summary>
		/// The first checked button wins, in the order owner, broker, developer, agent, main
		/// agency; with none checked the type is NotDefined.
		/// </summary>
		RalmeMex.EPropertySellerType GetPropertySellerType()
		{
			if (m_RadioButtonSellerOwner.Checked)
			{
				return RalmeMex.EPropertySellerType.Owner;
			}
			else if (m_RadioButtonSellerBroker.Checked)
			{
				return RalmeMex.EPropertySellerType.Broker;
			}
			else if (m_RadioButtonSellerDeveloper.Checked)
			{
				return RalmeMex.EPropertySellerType.Developer;
			}
			else if (m_RadioButtonSellerAgent.Checked)
			{
				return RalmeMex.EPropertySellerType.Agent;
			}
			else if (m_RadioButtonSellerMainAgency.Checked)
			{
				return RalmeMex.EPropertySellerType.MainAgencyAC;
			}
			else
			{
				return RalmeMex.EPropertySellerType.NotDefined;
			}
		}

		void SetPropertySellerType(EPropertySellerType type)
		{
			switch (type)
			{
				case RalmeMex.EPropertySellerType.Owner:
					m_RadioButtonSellerOwner.Checked = true;
					break;
				case RalmeMex.EPropertySellerType.Broker:
					m_RadioButtonSellerBroker.Checked = true;
					break;
				case RalmeMex.EPropertySellerType.Developer:
					m_RadioButtonSellerDeveloper.Checked = true;
					break;
				case RalmeMex.EPropertySellerType.Agent:
					m_RadioButtonSellerAgent.Checked = true;
					break;
				case RalmeMex.EPropertySellerType.MainAgencyAC:
					m_RadioButtonSellerMainAgency.Checked = true;
					// The main agency button is made visible only when that is the loaded type.
					m_RadioButtonSellerMainAgency.Visibility = ViewStates.Visible;
					break;
				default:
					break;
			}

			// The sent-to-developer label shows for every loaded type except main agency,
			// NotDefined included.
			if (type != EPropertySellerType.MainAgencyAC)
			{
				m_LabelSentToDeveloper.Visibility = ViewStates.Visible;
			}
		}
	}
}
