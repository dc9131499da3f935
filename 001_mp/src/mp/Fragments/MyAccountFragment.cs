using System;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using mp.Core.ViewModels;
using mp.Libs;
using RalmeMex;
using Newtonsoft.Json;

namespace mp.Fragments
{
	public partial class MyAccountFragment : LoadingFragmentBase
	{
		const string ARG_MODEL = "model";

		AccountAdapter _accountAdapter;
		RecyclerView rvAccount;
		TextView txtBalance;
		Button btnPurchaseCredits;
		DownloadManager _downloadManager;
		DownloadBroadcastReceiver _ondl;

		const int fm = 20;

		const int RC_DOWNLOAD_PERM = 1;

		public static MyAccountFragment NewInstance()
		{
			return new MyAccountFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.fragment_myaccount, container, false);
		}
		public override void OnPause()
		{
			// Registered in OnResume and unregistered here, so download-complete broadcasts are
			// handled only while the fragment is in the foreground.
			Activity.UnregisterReceiver(_ondl);
			base.OnPause();
		}

		public override void OnResume()
		{
			// A new receiver each resume keeps registration and unregistration paired with the
			// same instance.
			_ondl = new DownloadBroadcastReceiver(this);
			Activity.RegisterReceiver(_ondl, new IntentFilter(DownloadManager.ActionDownloadComplete));
			base.OnResume();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Do one-time initializations.
		/// </summary>
		public async override void OnTokenAcquired()
		{
			var host = RealHostActivity;
			if (!host.IsSafe())
				return;

			host.ShowSpinner(true);

			// When offline the spinner is shown and hidden at once, and no data is bound.
			if (IsOnline)
			{
				//Load the first $fm account charges.
				await GetTransactionServerData();
				BindData();
			}

			host.ShowSpinner(false);
		}

		/// <summary>
		/// Save jobs state so Android can kill and restore itself after
		/// a suspend or tombstone.
		/// </summary>
		/// <param name="outState"></param>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			OnSaveInstance(outState);
		}

		void OnSaveInstance(Bundle outState)
		{
			if (outState != null)
			{
				// Saves the whole model as JSON under the same key as ARG_MODEL, so the two must
				// stay in step.
				outState.PutString("model", JsonConvert.SerializeObject(Model));
			}
		}

		/// <summary>
		/// Fetch the download manager
		/// </summary>
		/// <returns></returns>
		DownloadManager GetDownloadManager()
		{
			return (Android.App.DownloadManager)Activity.GetSystemService(Context.DownloadService);
		}

		/// <summary>
		/// Load the first page of account transactions from server.
		/// </summary>
		/// <returns></returns>
		Task GetTransactionServerData()
		{
			return UpdateTransactionDataAndUI(fm);
		}

		/// <summary>
		/// Reload the currently shown account transactions from server.
		/// </summary>
		/// <returns></returns>
		Task RefreshTransactionServerData(bool doScrollTop = true)
		{
			// Remember how many entries are shown so the reload asks for the same number; e.g. 60
			// rows after paging are fetched as 60, not the first 20.
			int iCount = _accountAdapter.ItemCount;
			// Entries are cleared before the reload so the refreshed rows replace the old ones
			// rather than being added to them.
			Model.Entries.Clear();
			if (doScrollTop) {
				// Jump without animation so the list does not scroll across rows that are being
				// replaced.
				rvAccount.GetLayoutManager().ScrollToPosition(0); //no animation while updating:
			}

			return UpdateTransactionDataAndUI(iCount);
		}

		/// <summary>
		/// Update the ui with the data manager data.
		/// </summary>
		void BindData()
		{
			// Formatted as currency in the current culture, e.g. 12.5 becomes "$12.50" under
			// en-US.
			txtBalance.Text = "" + Model.Balance.ToString("C");
			_accountAdapter.SetData(Model.Entries);
			_accountAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Open the receipt of the entry at the given position, if it has one.
		/// </summary>
		/// <param name="iPosition"></param>
		void OnActionButtonClicked(int iPosition)
		{
			string receiptUrl = Model.Entries[iPosition].ReceiptUrl;
			// Entries without a receipt URL ignore the click.
			if (!string.IsNullOrEmpty(receiptUrl))
			{
				DownloadReceipt(receiptUrl);
			}
		}

		/// <summary>
		/// Try to show the download receipt.
		/// </summary>
		/// <param name="url"></param>
		void DoShowReceipt(Android.Net.Uri url)
		{
			Intent viewIntent = new Intent("android.intent.action.VIEW");
			viewIntent.SetDataAndType(url, "application/pdf");
			// The viewer needs read permission for the downloaded file's URI; NoHistory keeps the
			// viewer out of the back stack.
			viewIntent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NoHistory);
			try
			{
				StartActivity(viewIntent);

			}
			catch (ActivityNotFoundException)
			{
				// No app can open PDFs, so the user is told instead of the app crashing.
				Helpers.ShowDialog(Activity, null, GetString(Resource.String.MyAccountNoPDFReader), DialogType.OK);
			}
		}

		/// <summary>
		/// Get the name of the downloaded URL
		/// </summary>
		/// <param name="iDownloadID"></param>
		/// <returns></returns>
		string GetDownloadedFilename(long iDownloadID)
		{
			string downloadFile = "";

			// The download manager is looked up on first use and then reused.
			if (_downloadManager == null)
			{
				_downloadManager = GetDownloadManager();
			}
			DownloadManager.Query q = new DownloadManager.Query();
			q.SetFilterById(iDownloadID);

			ICursor c = _downloadManager.InvokeQuery(q);

			if (c.MoveToFirst())
			{
				int status = c.GetInt(c.GetColumnIndex(DownloadManager.ColumnStatus));
				// Only a successful download gives a path; pending or failed downloads give an
				// empty string.
				if (status == (int)DownloadStatus.Successful)
				{
					downloadFile = c.GetString(c.GetColumnIndex("_data"));
				}
			}
			// The cursor is closed on every path that reaches here, whether or not a row was
			// found.
			c.Close();

			return downloadFile;
		}

		/// <summary>
		/// The user clicked on an account item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnAccountItemClick(object sender, RVClickEventArgs e)
		{
			OnActionButtonClicked(e.Position);
		}

		/// <summary>
		/// This entry has downloaded the file. Now open it.
		/// </summary>
		public class DownloadBroadcastReceiver : BroadcastReceiver
		{
			MyAccountFragment _account;
			public DownloadBroadcastReceiver(MyAccountFragment f)
			{
				_account = f;
			}
			public override void OnReceive(Context context, Intent intent)
			{
				//At this point, we know the file downloaded.
				long id = intent.GetLongExtra(DownloadManager.ExtraDownloadId, -1);

				_account.OpenDownloadedFile(id);
			}
		}

		/// <summary>
		/// Ask for the account balance again.
		/// </summary>
		void OnRefreshAccountBalance(object sender, EventArgs e)
		{
			RefreshAccountBalance();
		}

		MyAccountViewModel Model = new MyAccountViewModel();

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			txtBalance = view.FindViewById<TextView>(Resource.Id.txtBalance);
			rvAccount = view.FindViewById<RecyclerView>(Resource.Id.rvAccount);
			btnPurchaseCredits = view.FindViewById<Button>(Resource.Id.btnPurchaseCredits);

			_accountAdapter = new AccountAdapter();
			_accountAdapter.ItemClick += OnAccountItemClick;
			rvAccount.SetLayoutManager(new LinearLayoutManager(Activity));
			rvAccount.SetAdapter(_accountAdapter);
		}

		/// <summary>
		/// Fetch the first count account transactions and the balance into the model.
		/// </summary>
		async Task UpdateTransactionDataAndUI(int count)
		{
			var client = ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));
			var result = await client.GetAccount(0, count);
			if (result.Item1 == HttpStatusCode.OK && result.Item2 != null)
			{
				Model.Balance = result.Item2.Balance;
				Model.Entries.AddRange(result.Item2.AccountEntries);
			}
		}

		/// <summary>
		/// Hand the receipt to the download manager; DownloadBroadcastReceiver opens it once done.
		/// </summary>
		void DownloadReceipt(string url)
		{
			if (_downloadManager == null)
			{
				_downloadManager = GetDownloadManager();
			}
			_downloadManager.Enqueue(new DownloadManager.Request(Android.Net.Uri.Parse(url)));
		}

		/// <summary>
		/// Show the downloaded receipt; a download that did not succeed shows nothing.
		/// </summary>
		void OpenDownloadedFile(long iDownloadID)
		{
			string file = GetDownloadedFilename(iDownloadID);
			if (!string.IsNullOrEmpty(file))
			{
				DoShowReceipt(Android.Net.Uri.Parse("file://" + file));
			}
		}

		async void RefreshAccountBalance()
		{
			var host = RealHostActivity;
			if (!host.IsSafe())
				return;

			host.ShowSpinner(true);
			await RefreshTransactionServerData();
			BindData();
			host.ShowSpinner(false);
		}
	}
}
