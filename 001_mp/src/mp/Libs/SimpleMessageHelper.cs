using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using mp.Activities;

namespace mp.Libs
{
	/// <summary>
	/// The sender is a plain object, unlike the typed dialog handlers.
	/// </summary>
	public delegate void SimpleMessageEventHandler(object sender, SimpleMessageEventArgs args);  // defines how button-click handler functions must be declared
}
