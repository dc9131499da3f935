// Stand-in for Google Play services: the exception the app catches when Play services are missing
// (Android.Gms.Common), and the Mobile Ads SDK (Android.Gms.Ads), which shows nothing: MobileAds.Initialize
// and AdView.LoadAd do nothing, and no ad listener is ever called. Tasks (Android.Gms.Tasks) are
// complete when made: a listener added is called from the main looper.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Gms.Common
{
	public class GooglePlayServicesNotAvailableException : Java.Lang.Exception
	{
		public GooglePlayServicesNotAvailableException(int errorCode) => ErrorCode = errorCode;

		public int ErrorCode { get; }
	}
}

namespace Android.Gms.Ads
{
	public static class MobileAds
	{
		public static void Initialize(Context context)
		{
		}
	}

	public class AdView : ViewGroup
	{
		public AdView(Context context) : base(context) { }
		public AdView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AdView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public void LoadAd(AdRequest adRequest)
		{
		}
	}

	public class AdRequest : Java.Lang.Object
	{
		AdRequest()
		{
		}

		public class Builder : Java.Lang.Object
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public abstract class AdListener : Java.Lang.Object
	{
		public virtual void OnAdLoaded()
		{
		}
	}
}

namespace Android.Gms.Tasks
{
	public interface IOnCompleteListener
	{
		void OnComplete(Task task);
	}

	public class Task : Java.Lang.Object
	{
		public Task(bool successful, Java.Lang.Object result)
		{
			IsSuccessful = successful;
			Result = result;
		}

		// A failed task: its exception is thrown when its result is asked for.
		public Task(Java.Lang.Object result, Java.Lang.Exception exception) : this(exception == null, result)
		{
			this.exception = exception;
		}

		readonly Java.Lang.Exception exception;

		public bool IsSuccessful { get; }

		public Java.Lang.Object Result { get; }

		// A failure of the given exception class is thrown as it is.
		public Java.Lang.Object GetResult(Java.Lang.Class exceptionType)
		{
			if (exception != null)
				throw exception;
			return Result;
		}

		public Task AddOnCompleteListener(IOnCompleteListener listener)
		{
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => listener.OnComplete(this));
			return this;
		}
	}
}
