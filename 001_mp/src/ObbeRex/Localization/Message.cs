using Android.App;

namespace ObbeRex.Localization
{
    /// <summary>
    /// The texts of the listing payment note, read from the app's string resources.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Format: {0} is the amount that the seller's group cannot pay.
        /// </summary>
        public static string ListingPaymayFailBulk => Application.Context.GetString(mp.Resource.String.ListingPaymayFailBulk);

        /// <summary>
        /// Format: {0} is the estimated price of the listing.
        /// </summary>
        public static string ListingPayPrice => Application.Context.GetString(mp.Resource.String.ListingPayPrice);

        public static string ChoosePaymentMethod => Application.Context.GetString(mp.Resource.String.ChoosePaymentMethod);

        public static string ChoosePaymentMethodExt => Application.Context.GetString(mp.Resource.String.ChoosePaymentMethodExt);
    }
}
