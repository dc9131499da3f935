/*
 * Sends HTTP requests to a fixed API root and turns each reply into a status code plus text, or
 * into a typed object for the JSON helpers. The public Get, Delete, Post and JSON methods all pass
 * through loadSendDataAsync. It runs a RequestSender under a combined Polly policy. Each attempt
 * sends a fresh copy of the request and sets its Authorization header again. Token state is split:
 * bearerToken belongs to one instance, while sharedToken, its expiry, the user agent, the tracker
 * and the error-dialog locks are static and shared by every instance. When retries keep failing,
 * logErrors shows one dialog at a time and blocks the other callers until it closes.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using System.Collections.Generic;
using Polly;
using System.Linq;
using System.Diagnostics;
using System.IO;

public class ApiClient
{
    public static string baseUrl = StringLookup.GetString(26735);
    /// <summary>
    /// trackRequest strips this prefix from request URLs before reporting them.
    /// </summary>
    public static string apiPrefix = baseUrl + "api";
    // Routes are appended to it by plain concatenation.
    protected static string BaseUrl = apiPrefix + "/";

    /// <summary>
    /// logErrors uses the fault pair when a retry was caused by an exception and the notice pair
    /// when it was caused by a status code.
    /// </summary>
    private static string faultTitle = StringLookup.GetString(26700);
    private static string faultMessage = StringLookup.GetString(26705);
    private static string noticeTitle = StringLookup.GetString(26767);
    private static string noticeMessage = StringLookup.GetString(26770);
    private static string trackerName = StringLookup.GetString(26816);
    private static string trackerKey = StringLookup.GetString(27432);
    private static string trackerPrimaryId = StringLookup.GetString(27451);
    private static string trackerSecondaryId = StringLookup.GetString(27395);

    // Статические переменные класса-----------------------------------------
    private static string userAgent = "";
    /// <summary>
    /// Static, so a token fetched by one instance is reused by every instance that has no
    /// bearerToken of its own.
    /// </summary>
    private static string sharedToken = "";

    // Ручная блокировка - передаётся в диалог ошибки
    static private ManualResetEvent manualReset = new ManualResetEvent(false);

    // Ручная блокировка 2 - ожидание потоков, пока диалог ошибки не закрыт
    static private ManualResetEvent errorDialogClosed = new ManualResetEvent(false);

    // Блокировка потоков в одной критической секции
    static private object thisLock = new Object();

    /// <summary>
    /// Starts with the primary id to match the initial runMode; SetRunMode replaces it.
    /// </summary>
    private static PushNotificationSender tracker = new PushNotificationSender(trackerName, trackerKey, trackerPrimaryId);
    private static Defaults runMode = Defaults.a;

    private static string primaryAuthority = StringLookup.GetString(27407);
    private static string primaryAudience = StringLookup.GetString(27506);
    private static string secondaryAuthority = StringLookup.GetString(27529);
    private static string secondaryAudience = StringLookup.GetString(27506);

    /// <summary>
    /// Set to the primary values at load; SetRunMode may later switch them to the secondary pair.
    /// </summary>
    protected static string authorityUrl = AesCipher.Decrypt(primaryAuthority);
    protected static string audienceUrl = AesCipher.Decrypt(primaryAudience);

    /// <summary>
    /// Stays at default(DateTime) until the first successful refresh; sharedToken is empty until
    /// then, so setHeaders refreshes anyway.
    /// </summary>
    private static DateTime tokenExpiry;

    protected HttpClient Http;
    private ApiOptions options;
    /// <summary>
    /// Passed unchanged to options.LoadErrorAsync when the error dialog is shown.
    /// </summary>
    private int context;
    private CancellationToken baseCancellation;
    /// <summary>
    /// Rebuilt by every loadSendDataAsync call and read by SendTimedAsync and IsCancelled.
    /// </summary>
    private CancellationToken linkedCancellation;

    // Polly - политика для Task - с каждой повторной попыткой увеличивается
    // время ожидания
    private IAsyncPolicy<ApiResponse> iAsyncPolicy;

    private string bearerToken = "";
    private CancellationTokenSource cancellationSource = new CancellationTokenSource();
    /// <summary>
    /// When false and bearerToken is empty, setHeaders sends the request with no Authorization
    /// header.
    /// </summary>
    protected bool autoAuthenticate = true;

    public enum CacheMode
    {
        Primary = 0,
        Secondary = 1,
        Tertiary = 2
    }

    /// <summary>
    /// The retry policy is built once here, and every request from this instance reuses it.
    /// </summary>
    public ApiClient(HttpClient client, string token, int context, ApiOptions options = null, CancellationToken basicCancellationToken = default(CancellationToken))
    {
        Http = client;
        this.context = context;
        this.options = options;
        baseCancellation = basicCancellationToken;
        // A null token becomes empty, so setHeaders can check Length without a null test.
        bearerToken = token ?? "";
        this.setPollyPolicy();
    }

    /// <summary>
    /// The value applies to every instance; SendTimedAsync skips it when it is null, empty or
    /// whitespace.
    /// </summary>
    public static void SetUserAgent(String ua)
    {
        userAgent = ua;
    }

    /// <summary>
    /// Static and global: switching mode changes the authority, audience and tracker for all
    /// instances at once.
    /// </summary>
    public static void SetRunMode(Defaults mode)
    {
        runMode = mode;
        // Only default(Defaults) selects the primary settings; any other value falls through to
        // the secondary ones.
        if (mode == default(Defaults))
        {
            authorityUrl = AesCipher.Decrypt(primaryAuthority);
            audienceUrl = AesCipher.Decrypt(primaryAudience);
            tracker = new PushNotificationSender(trackerName, trackerKey, trackerPrimaryId);
            return;
        }
        authorityUrl = AesCipher.Decrypt(secondaryAuthority);
        audienceUrl = AesCipher.Decrypt(secondaryAudience);
        tracker = new PushNotificationSender(trackerName, trackerKey, trackerSecondaryId);
    }

    public void TriggerIndexError()
    {
        int[] arr = new int[] { };
        int i = arr[1];
        Console.Write(i.ToString());
    }

    /// <summary>
    /// Reflects the token from the most recent loadSendDataAsync call on this instance.
    /// </summary>
    public bool IsCancelled()
    {
        return linkedCancellation.IsCancellationRequested;
    }


    // Установка политики для Polly
    private void setPollyPolicy()
    {
        // Policies are nested, outermost first: endless retry, then the three-try back-off, then a
        // single retry on Unauthorized. A 503 reply is not handled by the inner policy, so the
        // back-off policy retries it after 100, 200 and 300 ms (rn * 100). If the fourth try still
        // fails, the outer policy calls logErrors and runs the whole inner chain again, with no
        // limit. A 401 reply is retried once by the innermost policy, and SendTimedAsync has
        // already refreshed the shared token by then.
        var forbidenStatusCode = new HttpStatusCode[] { HttpStatusCode.InternalServerError, HttpStatusCode.ServiceUnavailable };

        // РЕТРАЙ В БЕСКОНЕЧНОСТЬ
        var policyToEndlessRetry = Policy.Handle<HttpRequestException>()
            .OrResult<ApiResponse>(r => forbidenStatusCode.Contains(r.StatusCode))
            .RetryForeverAsync(ra => { logErrors(ra.Exception, ra.Result?.StatusCode ?? HttpStatusCode.ServiceUnavailable); });

        // Retry API с увеличением времени ожидания с каждым запросом
        var policyBackOffEndlessRetry = Policy.Handle<HttpRequestException>()
            .OrResult<ApiResponse>(r => forbidenStatusCode.Contains(r.StatusCode))
            .WaitAndRetryAsync(3, rn => TimeSpan.FromMilliseconds(rn * 100));

        // Политика для ОДНОГО ретрая по запросу
        var policyAskUserRetry = Policy.HandleResult<ApiResponse>(x => x.StatusCode == HttpStatusCode.Unauthorized).RetryAsync();

        // Комбинированная политика.
        // Внимание! Последовательность наложения правил имеет значение WrapAsync(...
        iAsyncPolicy = policyToEndlessRetry.WrapAsync(policyBackOffEndlessRetry).WrapAsync(policyAskUserRetry);
    }


    /// <summary>
    /// Runs as the onRetry callback of the endless policy, so it must return before the next retry
    /// starts.
    /// </summary>
    private void logErrors(Exception error, HttpStatusCode statusCode)
    {
        // Если нет достаточно информации - отменяем текущие операции и возвращаемся
        if (options == null)
        {
            // Cancelling the source also cancels linkedCancellation, which was built from its
            // token, so the pending execution ends in the cancel handlers of loadSendDataAsync.
            // The fresh source keeps later requests from starting out already cancelled.
            cancellationSource.Cancel();
            cancellationSource = new CancellationTokenSource();
            return;
        }

        // Reset before the lock is tried, so threads that lose the race block until the dialog
        // owner sets it in finally.
        errorDialogClosed.Reset();

        // Вопрос пользователю задаёт только поток, захвативший Monitor,
        // остальные ждут, пока он закончит.
        bool locked = false;
        // TryEnter does not wait: only one thread shows a dialog, and the rest wait on
        // errorDialogClosed instead of queuing their own dialogs.
        System.Threading.Monitor.TryEnter(thisLock, ref locked);

        // Захватил
        if (locked == true)
        {
            try
            {

                // Reset before it is handed to LoadErrorAsync; ResumeRequests is the only method
                // here that sets it.
                manualReset.Reset();
                // An exception means the request threw; a null one means the retry was caused by a
                // 500 or 503 result.
                bool isFault = error != null;
                string title;
                string desc;
                if (isFault)
                {
                    title = faultTitle;
                    desc = faultMessage;
                }
                else
                {
                    title = noticeTitle;
                    desc = noticeMessage;
                }

                // Wait blocks this retry thread until the dialog task finishes, so the policy
                // cannot move on to the next attempt before the user has answered.
                Task<bool> showErrorTask = Task.Run(() => options.LoadErrorAsync(context, title, desc, true, isFault, manualReset));

                showErrorTask.Wait();

                if (showErrorTask.IsFaulted)
                {
                    throw showErrorTask.Exception;
                }
                bool result = showErrorTask.Result;

                // Пользователь отказался повторять - отменяем текущие операции
                if (!result)
                {
                    // A false answer cancels the in-flight request the same way the options ==
                    // null branch does.
                    cancellationSource.Cancel();
                    cancellationSource = new CancellationTokenSource();
                }
            }
            finally
            {

                // Свободная критическая секция
                System.Threading.Monitor.Exit(thisLock);

                // Сбрасываем блокировку - чтобы продолжить исполнение операций
                errorDialogClosed.Set();
            }
        }
        else
        {
            // Не удалось захватить Монитор - ждёт
            errorDialogClosed.WaitOne();
        }
    }



    /// <summary>
    /// Static, so it releases the event for whichever instance's dialog is open.
    /// </summary>
    public static void ResumeRequests()
    {
        manualReset.Set();
    }

    /// <summary>
    /// Builds a new message so every retry has one that has not been sent yet. The Content object
    /// is shared with the original, not duplicated, and the headers are copied one by one.
    /// </summary>
    private HttpRequestMessage copyHttpRequestMessage(HttpRequestMessage requestMessage)
    {
        HttpRequestMessage copyRequestMessage = new HttpRequestMessage(requestMessage.Method, requestMessage.RequestUri);

        copyRequestMessage.Content = requestMessage.Content;
        foreach (KeyValuePair<string, IEnumerable<string>> header in requestMessage.Headers)
        {
            copyRequestMessage.Headers.Add(header.Key, header.Value);
        }

        return copyRequestMessage;
    }

    public string GetBearerToken()
    {
        return bearerToken;
    }
    public void SetBearerToken(string token)
    {
        bearerToken = token;
    }

    /// <summary>
    /// Returns true on success or on cancellation, and false on any other exception; the response
    /// status is ignored.
    /// </summary>
    private async Task<bool> checkConnectionAsync(CancellationToken basicCancellationToken)
    {

        try
        {

            await Http.GetAsync(StringLookup.GetString(27644), basicCancellationToken).ConfigureAwait(false);

            return true;
        }
        catch (TaskCanceledException)
        {
            return true;
        }
        catch (Exception)
        {
            return false;
        }


    }

    /// <summary>
    /// Decides whether a status gets logged through options.LogException. For example, 500 with a
    /// null list gives true, and 409 gives false only if 409 is in the list.
    /// </summary>
    private bool isForbiddenStatusCode(HttpStatusCode statusCode, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]))
    {
        // Every 2xx code counts as success, not only 200.
        if ((int)statusCode >= 200 && (int)statusCode <= 299) return false;

        // Auth and not-found replies are left to the caller and are never logged.
        switch (statusCode)
        {
            case HttpStatusCode.Unauthorized:
            case HttpStatusCode.Forbidden:
            case HttpStatusCode.NotFound:
                return false;
        }

        if (forbiddenResponseCodes != null)
        {

            // Если в массиве указаны коды ответа, которые не считаются ошибкой - не 
            // сообщаем о них.
            if (forbiddenResponseCodes.Contains(statusCode)) return false;
        }


        return true;
    }

    /// <summary>
    /// The message is created without content; loadSendDataAsync sends copies of it, never this
    /// instance.
    /// </summary>
    protected async Task<RawResponse> SendAsync2(String uri, HttpMethod httpMethod, HttpStatusCode[] forbiddenResponseCodes)
    {
        var requestMessage = new HttpRequestMessage(httpMethod, uri);

        return await loadSendDataAsync(requestMessage, forbiddenResponseCodes).ConfigureAwait(false);
    }


    // Метод POST через URL
    protected async Task<RawResponse> SendContentAsync(String uri, String model, RequestDefaults mimeType, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]), NameValueCollection files = null, List<TextRecord> uploadFiles = null, HttpStatusCode[] smthng = default(HttpStatusCode[]))
    {

        // mimeType RequestDefaults.c builds a multipart body and ignores model; any other value
        // sends model as a UTF-8 string.
        HttpContent hcon;
        MultipartFormDataContent mcontent = null;
        if (mimeType == RequestDefaults.c)
        {

            // Добавляем возможность добавлять файлы в тело сообщения.
            mcontent = new MultipartFormDataContent();
            // Each key of the collection becomes one text part named after that key.
            if (files != null)
            {

                // Добавляем текстовые параметры с именем
                foreach (String name in files)
                {
                    string value = files[name];
                    StringContent scontent = new StringContent(value, Encoding.UTF8);
                    // The field name is placed in quotes as given, with no escaping.
                    scontent.Headers.Add("Content-Disposition", "form-data; name=\"" + name + "\"");
                    mcontent.Add(scontent);
                }
            }

            // For each upload, ThirdValue is the path opened from disk, FirstValue the form field
            // name and SecondValue the file name sent.
            if (uploadFiles != null && uploadFiles.Count > 0)
            {

                // Добавляем файлы
                foreach (TextRecord uploadFile in uploadFiles)
                {
                    FileStream fileStream = new FileStream(uploadFile.ThirdValue, FileMode.Open);
                    StreamContent fileContent = new StreamContent(fileStream);
                    fileContent.Headers.Add("Content-Disposition", "form-data; name=\"" + uploadFile.FirstValue + "\"; filename=\"" + uploadFile.SecondValue + "\"");
                    mcontent.Add(fileContent);
                }
            }

            hcon = mcontent;
        }
        else
        {
            // The media type comes from GetContentTypeName, so RequestDefaults.b and unknown
            // values share the fallback type.
            hcon = new StringContent(model, Encoding.UTF8, GetContentTypeName(mimeType));
        }

        var requestMessage = new HttpRequestMessage(HttpMethod.Post, uri) { Content = hcon };



        var resultRespCode = await loadSendDataAsync(requestMessage, forbiddenResponseCodes).ConfigureAwait(false);

        // Only the multipart body is disposed here, and only after the whole retry run is over,
        // because every attempt sends the same content.
        if (mcontent != null)
        {
            mcontent.Dispose();
        }

        return resultRespCode;
    }


    /// <summary>
    /// Shared by every send method: runs the policy, logs unexpected codes, reports timing and maps
    /// cancellation to status codes.
    /// </summary>
    private async Task<RawResponse> loadSendDataAsync(HttpRequestMessage requestMessage, HttpStatusCode[] forbiddenResponseCodes)
    {
        var sender = new RequestSender();
        sender.owner = this;
        sender.request = requestMessage;

        // These defaults are replaced by the policy result, or by the status set in the catch
        // blocks.
        ApiResponse resultResponse = new ApiResponse();
        resultResponse.StatusCode = HttpStatusCode.InternalServerError;
        resultResponse.Body = "";
        resultResponse.Reason = "";


        // Объединяем базовую отмену и отмену по решению пользователя
        CancellationToken graveCancellationToken = cancellationSource.Token;
        // Either the caller's token or a user's refusal in logErrors now stops the request.
        linkedCancellation = CancellationTokenSource.CreateLinkedTokenSource(baseCancellation, graveCancellationToken).Token;

        try
        {

            sender.stopwatch = Stopwatch.StartNew();

            // The policy calls SendTimedAsync with linkedCancellation; each retry copies the
            // request and sets its headers again.
            resultResponse = await iAsyncPolicy.ExecuteAsync(new Func<CancellationToken, Task<ApiResponse>>(sender.SendTimedAsync), linkedCancellation).ConfigureAwait(false);

            // SendTimedAsync restarts the stopwatch on each attempt, so this covers only the last
            // attempt, not the back-off waits or dialogs.
            long elapsed = sender.stopwatch.ElapsedMilliseconds;
            trackRequest(sender.request, elapsed);

            // Любой HTTP код не из успешных - ошибка
            if (isForbiddenStatusCode(resultResponse.StatusCode, forbiddenResponseCodes) && options != null)
            {
                var exceptionMessage = String.Format(
                    StringLookup.GetString(27164),
                    (int)resultResponse.StatusCode, resultResponse.Body, sender.request.RequestUri, sender.request.Method.ToString(), resultResponse.Reason);

                options.LogException(new Exception(exceptionMessage));
            }

            // Even after a reply arrives, a cancelled base token turns the result into the
            // NoContent path below.
            if (baseCancellation.IsCancellationRequested)
            {
                throw new TaskCanceledException();
            }


        }
        catch (TaskCanceledException)
        {
            // 204 marks a cancellation by the caller; 503 marks one from the user's refusal or a
            // timeout.
            if (baseCancellation.IsCancellationRequested)
            {
                // Общая Отмена
                resultResponse.StatusCode = HttpStatusCode.NoContent;
            }
            else
            {
                resultResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
            }
        }
        catch (OperationCanceledException)
        {
            // Polly's cancellation checks raise OperationCanceledException rather than
            // TaskCanceledException, so both are mapped the same way.
            if (baseCancellation.IsCancellationRequested)
            {
                // Общая Отмена
                resultResponse.StatusCode = HttpStatusCode.NoContent;
            }
            else
            {
                resultResponse.StatusCode = HttpStatusCode.ServiceUnavailable;
            }
        }

        // Only the status and Reason reach the caller; Body is dropped here.
        return new RawResponse(resultResponse.StatusCode, resultResponse.Reason);
    }

    /**
     * setHeaders - устанавливает заголовок авторизации
     * в HttpRequestMessage
     * */
    private async Task<AuthMode> setHeaders(HttpRequestMessage requestMessage)
    {
        // Returns AuthMode.b for the instance token, AuthMode.c for the shared token, and
        // AuthMode.a when neither applies.
        AuthMode resultAccessToken = AuthMode.a;
        string token = bearerToken;

        // An instance token always wins and never triggers a refresh.
        if (token.Length > 0)
        {
            resultAccessToken = AuthMode.b;
        }
        else if (autoAuthenticate)
        {
            // Если общего токена нет или срок его подходит к концу - обновляем
            if (sharedToken.Length == 0 || isTokenExpiring())
            {
                // A failed refresh leaves sharedToken as it was, possibly empty, and then the
                // header is left off.
                await refreshTokenAsync().ConfigureAwait(false);
            }

            token = sharedToken;
            resultAccessToken = AuthMode.c;
        }

        // Any existing header with this name is removed first, so a copied message does not carry
        // a stale value into a retry.
        string headerName = StringLookup.GetString(27204);
        if (requestMessage.Headers.Contains(headerName))
        {
            requestMessage.Headers.Remove(headerName);
        }

        // An empty token means the request goes out with no Authorization header.
        if (token.Length > 0)
        {
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        return resultAccessToken;
    }

    /// <summary>
    /// Reports the request path and its duration through the tracker after every finished policy
    /// run.
    /// </summary>
    private void trackRequest(HttpRequestMessage requestMessage, long elapsedMilliseconds)
    {
        var requestURL = requestMessage.RequestUri.ToString();
        // URLs outside apiPrefix are reported whole. For example, apiPrefix followed by
        // "/orders/7" is reported as "/orders/7", and apiPrefix followed by "orders" as "/orders".
        if (requestURL.StartsWith(apiPrefix))
        {
            // A URL exactly equal to apiPrefix becomes "/" after the slash check below.
            if (requestURL.Length > apiPrefix.Length)
            {
                requestURL = requestURL.Substring(apiPrefix.Length);
            }
            else
            {
                requestURL = "";
            }


            if (!requestURL.StartsWith("/"))
            {
                requestURL = "/" + requestURL;
            }
        }

        tracker.SendPush(StringLookup.GetString(27124), StringLookup.GetString(27129), requestURL, elapsedMilliseconds.ToString());
    }

    // Метод GET через URL
    public Task<RawResponse> Get(String uri, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]))
    {
        return SendAsync2(uri, HttpMethod.Get, forbiddenResponseCodes);
    }

    // Метод DELETE через URL
    public Task<RawResponse> Delete(String uri, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]))
    {
        return SendAsync2(uri, HttpMethod.Delete, forbiddenResponseCodes);
    }

    // Метод POST через URL - с автоматической сериализацией
    public async Task<RawResponse> PostJsonAsync(String uri, Object model, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]))
    {

        // The model is serialized with default Newtonsoft settings and sent with
        // RequestDefaults.DefaultOptions.
        return await SendContentAsync(uri, JsonConvert.SerializeObject(model), RequestDefaults.DefaultOptions, forbiddenResponseCodes, null, null, null).ConfigureAwait(false);
    }

    /// <summary>
    /// Only a 200 reply is parsed. A reply with the wrong shape still returns OK, but with
    /// default(T). Any other code, 201 included, returns that code with default(T).
    /// </summary>
    public async Task<Tuple<HttpStatusCode, T>> SendJsonAsync<T>(String uri, HttpMethod httpMethod, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]))
    {
        var resultResponseCode = await SendAsync2(uri, httpMethod, forbiddenResponseCodes).ConfigureAwait(false);

        // Только 200 код - пытаемся десериализовать
        if (resultResponseCode.StatusCode == HttpStatusCode.OK)
        {
            try
            {
                T resultModel = JsonConvert.DeserializeObject<T>(resultResponseCode.Content);
                return new Tuple<HttpStatusCode, T>(HttpStatusCode.OK, resultModel);

            }
            catch (Exception)
            {
            }
        }

        return new Tuple<HttpStatusCode, T>(resultResponseCode.StatusCode, default(T));
    }

    // GET с результатом конкретной структуры
    public Task<Tuple<HttpStatusCode, T>> GetJsonAsync<T>(String uri)
    {
        // A null list means any code that isn't success, 401, 403 or 404 gets logged.
        return SendJsonAsync<T>(uri, HttpMethod.Get, null);
    }

    // DELETE с результатом конкретной структуры
    public Task<Tuple<HttpStatusCode, T>> DeleteJsonAsync<T>(String uri)
    {
        return SendJsonAsync<T>(uri, HttpMethod.Delete, null);
    }

    // Запрос POST с результатом конкретной структуры
    public async Task<Tuple<HttpStatusCode, T>> PostFormJsonAsync<T>(String uri, String model, RequestDefaults mimeType, HttpStatusCode[] forbiddenResponseCodes = default(HttpStatusCode[]))
    {
        // Same parsing rule as SendJsonAsync, applied after a POST built by SendContentAsync.
        var resultResponseCode = await SendContentAsync(uri, model, mimeType, forbiddenResponseCodes, null, null, null).ConfigureAwait(false);

        // Только 200 код - пытаемся десериализовать
        if (resultResponseCode.StatusCode == HttpStatusCode.OK)
        {
            try
            {
                T resultModel = JsonConvert.DeserializeObject<T>(resultResponseCode.Content);
                return new Tuple<HttpStatusCode, T>(HttpStatusCode.OK, resultModel);

            }
            catch (Exception)
            {
            }
        }

        return new Tuple<HttpStatusCode, T>(resultResponseCode.StatusCode, default(T));
    }

    /// <summary>
    /// RequestDefaults.b and any unlisted value share the last case.
    /// </summary>
    public string GetContentTypeName(RequestDefaults mimetype)
    {
        switch (mimetype)
        {
            case RequestDefaults.DefaultOptions:
                return StringLookup.GetString(27084);
            case RequestDefaults.c:
                return StringLookup.GetString(27099);
            case RequestDefaults.b:
            default:
                return StringLookup.GetString(26677);
        }
    }

    /// <summary>
    /// Only RequestDefaults.c has a header value that differs from GetContentTypeName.
    /// </summary>
    public string GetContentTypeHeader(RequestDefaults mimetype)
    {
        if (mimetype == RequestDefaults.c)
        {
            return StringLookup.GetString(26643);
        }
        return GetContentTypeName(mimetype);
    }

    // Получение нового общего токена
    private async Task refreshTokenAsync()
    {
        // Uses a separate client object with an empty token and context 1, built on the same
        // HttpClient, options and base cancellation.
        var tokenClient = new TokenClient(Http, "", 1, options, baseCancellation);
        var result = await tokenClient.RequestClientToken().ConfigureAwait(false);

        if (result.Item1 == HttpStatusCode.OK)
        {
            // Expiry is counted from when the reply arrives. With Expires_in 3600, isTokenExpiring
            // turns true after about 59 minutes.
            DateTime expiry = DateTime.UtcNow.AddSeconds(result.Item2.Expires_in);
            // Token and expiry are written together, so a reader never pairs a new token with the
            // old expiry.
            lock (sharedToken)
            {
                sharedToken = result.Item2.Access_token;
                tokenExpiry = expiry;
            }
        }
    }

    // Срок токена подходит к концу (меньше минуты)
    private bool isTokenExpiring()
    {
        // The fraction is dropped: 90.7 seconds left gives 90 and false, while 59.9 gives 59 and
        // true.
        int seconds = (int)(tokenExpiry - DateTime.UtcNow).TotalSeconds;
        if (seconds < 60)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hands out the notice title and message pair through the out parameters.
    /// </summary>
    public static void GetCredentials(out string first, out string second)
    {
        first = noticeTitle;
        second = noticeMessage;
    }

    /// <summary>
    /// Holds what one policy run needs, because the policy delegate receives only a cancellation
    /// token.
    /// </summary>
    private sealed class RequestSender
    {
        public ApiClient owner;
        public HttpRequestMessage request;
        public Stopwatch stopwatch;

        /// <summary>
        /// The policy runs this once per attempt.
        /// </summary>
        internal async Task<ApiResponse> SendTimedAsync(CancellationToken cToken)
        {
            // Stops at once if a retry is about to start after cancellation.
            cToken.ThrowIfCancellationRequested();

            // В каждом новом исполнении политики обновляем токен в запросе.
            // Копия нужна, т.к. повторная отправка того же сообщения вызывает исключение.
            var copyRequestMessage = owner.copyHttpRequestMessage(request);
            // The returned mode tells the Unauthorized branch below whether the shared token was
            // used.
            var accessToken = await owner.setHeaders(copyRequestMessage).ConfigureAwait(false);

            // A header value that fails to parse is skipped, and the request goes out without it.
            if (!String.IsNullOrWhiteSpace(userAgent))
            {
                try
                {
                    copyRequestMessage.Headers.Add("User-Agent", userAgent);
                }
                catch
                {
                    // Что-то пошло не так - с использованием user_agent (например, невалидный идентификатор)
                }
            }

            // Restarted here so the time for token refresh and header setup is left out of the
            // measurement.
            stopwatch.Restart();

            try
            {
                // Sends with the linked token of the owner, which is the same token the policy
                // passed in as cToken.
                using (var response = await owner.Http.SendAsync(copyRequestMessage, owner.linkedCancellation).ConfigureAwait(false))
                {
                    // Общий токен устарел - обновляем его перед повтором
                    if (response.StatusCode == HttpStatusCode.Unauthorized && accessToken == AuthMode.c)
                    {
                        // Refreshing here means the single Unauthorized retry picks up the new
                        // shared token in setHeaders. An instance bearerToken is never refreshed.
                        await owner.refreshTokenAsync().ConfigureAwait(false);
                    }

                    string responseString = "";
                    if (response.Content != null)
                    {
                        responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }

                    // Stopped after the body has been read, so the time includes downloading the
                    // body.
                    stopwatch.Stop();

                    // The reason phrase is stored in Body and the response text in Reason.
                    return new ApiResponse
                    {
                        StatusCode = response.StatusCode,
                        Body = response.ReasonPhrase,
                        Reason = responseString
                    };
                }
            }
            catch (TaskCanceledException)
            {
                // A timeout or user cancellation becomes HttpRequestException, which the retry
                // policies handle. Only a cancellation of the base token escapes unchanged.
                if (!owner.baseCancellation.IsCancellationRequested)
                {
                    throw new HttpRequestException();
                }
                throw;
            }
            catch (Exception)
            {
                // Every other failure is rethrown as HttpRequestException, so both retry policies
                // handle it the same way.
                throw new HttpRequestException();
            }
        }
    }
}
