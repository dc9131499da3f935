/*
 * Posts a notification request as form-encoded fields to a URL given at construction, along with
 * the sender id and auth code also stored then. SendPush returns without waiting for or reporting
 * the outcome.
 */
using System;
using System.Net;
using System.Web;
using System.Collections.Specialized;

internal class PushNotificationSender
{
    private string FCM_URL;
    private string FCM_AUTH_CODE;
    private string FCM_SENDER_ID;

    /// <summary>
    /// Parameter order is url, sender, auth; every later SendPush uses these values unchanged.
    /// </summary>
    public PushNotificationSender(string url, string sender, string auth)
    {
        this.FCM_URL = url;
        this.FCM_AUTH_CODE = auth;
        this.FCM_SENDER_ID = sender;
    }

    public void SendPush(string device, string title, string message, string sound)
    {
        // Create a new NameValueCollection instance to hold some custom parameters to be posted to the URL.
        NameValueCollection outgoingQueryString = HttpUtility.ParseQueryString(string.Empty);

        // ParseQueryString(string.Empty) returns a collection whose ToString emits URL-encoded
        // key=value pairs joined by '&', which becomes the request body below.
        outgoingQueryString.Add("__RequestVerificationToken", "checkme");
        outgoingQueryString.Add("FCM_SENDER_ID", FCM_SENDER_ID);
        outgoingQueryString.Add("FCM_AUTH_CODE", FCM_AUTH_CODE);
        outgoingQueryString.Add("action", "SendNotification");
        outgoingQueryString.Add("device", device);
        outgoingQueryString.Add("title", title);
        outgoingQueryString.Add("message", message);
        outgoingQueryString.Add("sound", sound);

        try
        {
            // UploadStringAsync returns at once, so the try only catches errors raised before the
            // upload starts, such as an invalid URI. Later network failures go to the WebClient's
            // completion event, which nothing subscribes to here.
            new WebClient().UploadStringAsync(new Uri(FCM_URL), outgoingQueryString.ToString());
        }
        catch
        {
        }
    }
}
