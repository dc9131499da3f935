// Stand-in for Android.App: Android's result codes and a minimal Activity that records its result.
using Android.Content;
using Android.OS;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	public class Activity : Context
	{
		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }

		// What SetResult recorded, for the host to hand to the caller's OnActivityResult.
		public Result ResultCode { get; private set; } = Result.Canceled;
		public Intent ResultData { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public void SetResult(Result resultCode) => SetResult(resultCode, null);

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish() => IsFinishing = true;
	}
}
