using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AndroidX.Core.View;

namespace mp.Libs
{
	/// <summary>
	/// The handler receives the dialog itself, so it can read the entered text.
	/// </summary>
	public delegate void StringDialogEventHandler( StringDialog sender, StringDialogEventArgs args );  // defines how button-click handler functions must be declared
}
