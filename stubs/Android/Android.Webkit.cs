// Stand-in for Android.Webkit: a WebView that keeps the address it was asked to load and shows nothing.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string Url { get; private set; }

		public void LoadUrl(string url) => Url = url;
	}
}
