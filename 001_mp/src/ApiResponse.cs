/*
 * Pairs an HTTP status code with response body text and reason.
 */
using System.Net;


internal class ApiResponse
{
    public HttpStatusCode StatusCode;
    public string Body;
    public string Reason;

    public ApiResponse()
    {
    }
}
