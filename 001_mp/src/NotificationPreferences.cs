/// <summary>
/// Holds five on/off notification switches as public fields, all turned on by the constructor.
/// </summary>
internal class NotificationPreferences
{
    public bool AlertsEnabled;
    public bool SoundEnabled;
    public bool BadgeEnabled;
    public bool BannerEnabled;
    public bool VibrationEnabled;
    public NotificationPreferences()
    {
        AlertsEnabled = true;
        SoundEnabled = true;
        BadgeEnabled = true;
        BannerEnabled = true;
        VibrationEnabled = true;
    }
}
