using Firebase.Crashlytics;

/// <summary>
/// The screens the user sees. As with Analytics, each goes into the Crashlytics log.
/// </summary>
class ScreenAnalytics
{
    public void Track ( string screen )
    {
        FirebaseCrashlytics.Instance.Log ("screen: " + screen);
    }
}
