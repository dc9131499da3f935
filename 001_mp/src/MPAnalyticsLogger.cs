using Firebase.Crashlytics;

/// <summary>
/// The app's events worth counting. As with Analytics, each goes into the Crashlytics log.
/// </summary>
class MPAnalyticsLogger
{
    public static readonly MPAnalyticsLogger Instance = new MPAnalyticsLogger();

    public void LogFeedback(string message)
    {
        FirebaseCrashlytics.Instance.Log("feedback: " + message);
    }
}
