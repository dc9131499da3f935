/*
 * Holds the shared services in static fields, two exception types that carry an HTTP status, and
 * app id constants for each platform.
 */
using Android.Content;
using System;

internal class ServiceLocator
{
    public static IRemoteClient Api;
    public static IApiClient Store;
    public static ILabelFormatter Formatter;
    public static IKeyValueStore Cache;

    /// <summary>
    /// Each construction overwrites all four static fields, which stay null until the first one
    /// happens. ItemClient reads Store and Formatter from here.
    /// </summary>
    public ServiceLocator(IRemoteClient api, IApiClient store, ILabelFormatter formatter, IKeyValueStore cache)
    {
        Api = api;
        Store = store;
        Formatter = formatter;
        Cache = cache;
    }
}

class HttpStatusException : Exception
{
    public System.Net.HttpStatusCode StatusCode;
    public HttpStatusException(System.Net.HttpStatusCode statusCode)
    {
        StatusCode = statusCode;
    }
}

class ApiException : Exception
{
    public System.Net.HttpStatusCode StatusCode;
    public string ErrorMessage;
    /// <summary>
    /// Records the flag passed in by the thrower. This class itself does not act on it.
    /// </summary>
    public bool IsRetryable;
    public ApiException(System.Net.HttpStatusCode statusCode, string errorMessage, bool isRetryable)
    {
        StatusCode = statusCode;
        ErrorMessage = errorMessage;
        IsRetryable = isRetryable;
    }
}

class AppCredentials
{
    public const string AndroidAppId = "android_app_v1";
    public const string AndroidAppSecret = "android_app_secret";

    public const string IosAppId = "ios_app_v1";
    public const string IosAppSecret = "ios_app_secret";
}
