
/*
 * Declares AuthTokenEventHandler, a handler taking a UserAccountInfo, and IPushCallbacks, which
 * receives push data for new messages and read receipts.
 */
using Android.Content;
using Android.Util;
using AndroidX.AppCompat.App;
using mp.Activities;
using Android.Content.Res;
using Xamarin.Essentials;
using Android;
using mp.Fragments;
using ObbeRex;
using ObbeRex.Models;
using Android.Preferences;
using static Com.Braintreepayments.Api.ThreeDSecureAdditionalInformation;
using Android.Provider;
using mp.Core.Models;
using mp.Core.ViewModels;
using Android.OS;
using Android.Views;

namespace mp.Libs
{
    public delegate void AuthTokenEventHandler( UserAccountInfo args );

    /// <summary>
    /// Implementers handle each push kind in its own method: new-message data goes to
    /// Push_NewMessage and read data to Push_MessageRead.
    /// </summary>
    public interface IPushCallbacks
    {
        void Push_NewMessage( MessagePushData data );
        void Push_MessageRead( MessageReadPushData data );
    }
}
