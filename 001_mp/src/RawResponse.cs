/*
 * Holds an HTTP status code together with the response body text.
 */
using System.Net;

public class RawResponse
{
    public HttpStatusCode StatusCode;
    public string Content;

    public RawResponse(HttpStatusCode code, string data)
    {
        StatusCode = code;
        Content = data;
    }
}
