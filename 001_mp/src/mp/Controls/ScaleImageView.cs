/*
 * Declares ScaleImageEvent, the handler signature taking a sender and ScaleImageEventArgs for
 * scale-image notifications.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using AndroidX.AppCompat.Widget;

namespace mp.Controls
{
    public delegate void ScaleImageEvent( object sender, ScaleImageEventArgs e );
}
