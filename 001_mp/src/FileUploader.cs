/*
 * Sends a file from disk or an in-memory byte array to an address as an HTTP POST with a bearer
 * token, then parses the response body as JSON into T. Both public methods feed one private worker
 * that picks the upload call by which input is set. The result pairs a status code with the parsed
 * model, which stays default when the upload or the parse fails.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

class FileUploader
{
    /// <summary>
    /// Passes a null byte array, so the worker takes the file branch as long as the path is
    /// non-empty.
    /// </summary>
    public static Task<Tuple<HttpStatusCode, T>> UploadFileAsync<T>(string address, string accessToken, string filePath, string contentType, UploadProgressChangedEventHandler uploadProgressChangedEventHandler, UploadFileCompletedEventHandler uploadFileCompletedEventHandler)
    {
        return PostJsonModelAsync<T>(address, accessToken, filePath, null, contentType, uploadProgressChangedEventHandler, uploadFileCompletedEventHandler);
    }

    /// <summary>
    /// Passes a null path, so the worker always sends the given bytes as the body.
    /// </summary>
    public static Task<Tuple<HttpStatusCode, T>> UploadBytesAsync<T>(string address, string accessToken, byte[] data, string contentType, UploadProgressChangedEventHandler uploadProgressChangedEventHandler, UploadFileCompletedEventHandler uploadFileCompletedEventHandler)
    {
        return PostJsonModelAsync<T>(address, accessToken, null, data, contentType, uploadProgressChangedEventHandler, uploadFileCompletedEventHandler);
    }

    private static async Task<Tuple<HttpStatusCode, T>> PostJsonModelAsync<T>(string address, string accessToken, string filePath, byte[] data, string contentType, UploadProgressChangedEventHandler uploadProgressChangedEventHandler, UploadFileCompletedEventHandler uploadFileCompletedEventHandler)
    {
        try
        {
            var webClient = new WebClient();
            if (uploadProgressChangedEventHandler != null)
            {
                webClient.UploadProgressChanged += uploadProgressChangedEventHandler;
            }
            if (uploadFileCompletedEventHandler != null)
            {
                webClient.UploadFileCompleted += uploadFileCompletedEventHandler;
            }
            webClient.Headers[HttpRequestHeader.ContentType] = contentType;
            webClient.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
            byte[] result;

            // A non-empty path takes precedence; otherwise the byte array is posted as the request
            // body.
            if (!string.IsNullOrEmpty(filePath))
            {

                result = await webClient.UploadFileTaskAsync(address, "POST", filePath);


            }
            else
            {

                result = await webClient.UploadDataTaskAsync(address, "POST", data);

            }
            var textResult = Encoding.Default.GetString(result);
            // The caller's handlers are detached here, after the response body has been read.
            if (uploadProgressChangedEventHandler != null)
            {
                webClient.UploadProgressChanged -= uploadProgressChangedEventHandler;
            }
            if (uploadFileCompletedEventHandler != null)
            {
                webClient.UploadFileCompleted -= uploadFileCompletedEventHandler;
            }
            // A body that does not deserialize as T is reported as InternalServerError with a
            // default model, even though the HTTP call itself succeeded.
            var jsonModel = default(T);
            try
            {
                jsonModel = JsonConvert.DeserializeObject<T>(textResult);
            }
            catch
            {
                return new Tuple<HttpStatusCode, T>(HttpStatusCode.InternalServerError, jsonModel);
            }

            return new Tuple<HttpStatusCode, T>(HttpStatusCode.OK, jsonModel);
        }
        catch (WebException ex)
        {
            // A server error reply keeps its own status, e.g. a 404 yields (NotFound, default); a
            // failure with no response, such as an unreachable host, becomes ServiceUnavailable.
            // Exceptions other than WebException reach the caller.
            var response = ex.Response as HttpWebResponse;
            var statusCode = response != null ? response.StatusCode : HttpStatusCode.ServiceUnavailable;
            return new Tuple<HttpStatusCode, T>(statusCode, default(T));
        }
    }
}
