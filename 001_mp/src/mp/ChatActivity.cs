using Android.App;
using Android.Content;
using mp.Activities;

namespace mp
{
	/// <summary>
	/// The chat about a listing: an existing thread, or a new one with the listing's seller.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class ChatActivity : BaseActivity
	{
		const string ExtraThreadId = "threadid";
		const string ExtraAdId = "adid";
		const string ExtraUserId = "userid";
		const string ExtraLoadLastThread = "loadlastthread";
		const string ExtraFromNotification = "fromnotification";

		public static Intent NewInstance(Activity activity, long threadId, long adId, long userId, bool loadLastThread, bool fromNotification)
		{
			var intent = new Intent(activity, typeof(ChatActivity));
			intent.PutExtra(ExtraThreadId, threadId);
			intent.PutExtra(ExtraAdId, adId);
			intent.PutExtra(ExtraUserId, userId);
			intent.PutExtra(ExtraLoadLastThread, loadLastThread);
			intent.PutExtra(ExtraFromNotification, fromNotification);
			return intent;
		}
	}
}
