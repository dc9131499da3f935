using Firebase.Crashlytics;

/// <summary>
/// The user's actions the app counts. Crashlytics is the app's reporting service, so each goes
/// into its log, where the reports show it.
/// </summary>
static class Analytics
{
    public static void TrackSetupClick()
    {
        FirebaseCrashlytics.Instance.Log("home: setup card");
    }
}
