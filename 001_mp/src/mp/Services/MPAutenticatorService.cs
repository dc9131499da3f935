using Android.App;
using Android.Content;
using Android.OS;
using Android.Accounts;

namespace mp.Services
{
    [Service(Name = "com.wellania.app.mp.Services.MPAuthenticatorService")]
    [IntentFilter(new[] { "android.accounts.AccountAuthenticator" })]
    [MetaData("android.accounts.AccountAuthenticator", Resource = "@xml/authenticator")]
    public class MPAutenticatorService : Service
    {
        // Created in OnCreate, which Android calls before OnBind, so the binder is never null when
        // it is returned.
        MPAuthenticator mAuthenticator;
        public override void OnCreate()
        {
            mAuthenticator = new MPAuthenticator(this);
        }
        public override IBinder OnBind(Intent intent)
        {
            // The system binds to this binder to reach the authenticator described by
            // @xml/authenticator.
            return mAuthenticator.IBinder;
        }
    }

    public partial class MPAuthenticator : AbstractAccountAuthenticator
    {
        readonly Context context;
        public MPAuthenticator(Context context) : base(context)
        {
            this.context = context;
        }
    }
}
