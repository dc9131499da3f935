using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using static Android.Views.ViewGroup;
using Android.Runtime;
using AndroidX.AppCompat.Widget;

namespace mp.Libs
{
    /// <summary>
    /// The handler receives the dialog itself, so it can read the chosen radio.
    /// </summary>
    public delegate void RadiosDialogEventHandler( RadiosDialog sender, RadiosDialogEventArgs args );  // defines how button-click handler functions must be declared
    
}
