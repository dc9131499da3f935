/*
 * Implements IKeyValueStore over the app's default SharedPreferences. Get reads a string and falls
 * back to the given default. Set and Remove each open an editor and commit with Apply, which
 * writes asynchronously. Count returns the app's version code, not a count of stored entries.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Preferences;
using System.Collections.Generic;
using System.Text;

class PreferenceStore : IKeyValueStore
{
    public int Count()
    {
        int VersionCode;
        string VersionName;
        // The version name output is required by the helper but is not used here.
        mp.Libs.Helpers.GetVersionInfo(Application.Context, out VersionName, out VersionCode);
        return(VersionCode);
    }
    // SharedPreferences
    //
    public string Get(string name, string defaultValue)
    {
        ISharedPreferences sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
        return sharedPreferences.GetString(name, defaultValue);
    }

    public void Set(string name, string value)
    {
        PreferenceManager.GetDefaultSharedPreferences(Application.Context).Edit().PutString(name, value).Apply();
    }

    public void Remove(string name)
    {
        PreferenceManager.GetDefaultSharedPreferences(Application.Context)
    .Edit()
    .Remove(name)
    .Apply();
    }
}
