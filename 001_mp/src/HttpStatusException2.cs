/*
 * Exception that carries the HTTP status code passed when constructed.
 */
using System;
using System.Net;

class HttpStatusException2 : Exception
{
    public HttpStatusCode StatusCode;
    public HttpStatusException2 (HttpStatusCode code)
    {
        StatusCode = code;
    }
}
