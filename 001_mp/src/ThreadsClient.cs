/*
 * Wraps the v2 message-thread endpoints for listing, reading, posting, creating, deleting and
 * marking threads read. Each method builds a URL from BaseUrl, adds a query string or a
 * Newtonsoft.Json body where needed, and hands off to an inherited ApiClient helper that pairs the
 * HTTP status with the deserialized result. Operations on one thread share the route
 * /v2/threads/{id} and are told apart by HTTP verb, query or suffix.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using RalmeMex;
using Newtonsoft.Json;

public class ThreadsClient : ApiClient
{
    public ThreadsClient(HttpClient client, string deviceId, int userId, ApiOptions store, CancellationToken cancellationToken) : base(client, deviceId, userId, store, cancellationToken)
    {
    }

    /// <summary>
    /// Paging values go in the query, archived is sent as 1 or 0, and a fromDt of -1 is sent as is,
    /// so the defaults give Pos=0&amp;Count=20&amp;FromDt=-1&amp;archived=0.
    /// </summary>
    public Task<Tuple<HttpStatusCode, ThreadsList>> GetThreads(int position = 0, int count = 20, long fromDt = -1, bool archived = false)
    {
        var endpoint = BaseUrl + "/v2/threads";
        System.Collections.Specialized.NameValueCollection qscoll = HttpUtility.ParseQueryString(string.Empty);
        qscoll.Add("Pos", position.ToString());
        qscoll.Add("Count", count.ToString());
        qscoll.Add("FromDt", fromDt.ToString());
        qscoll.Add("archived", (archived ? 1 : 0).ToString());

        // The collection from ParseQueryString URL-encodes its pairs and joins them with & when
        // turned into a string.
        endpoint += "?" + qscoll.ToString();

        return GetJsonAsync<ThreadsList>(endpoint);
    }

    public Task<Tuple<HttpStatusCode, ThreadItemInfo>> GetThreadInfo(long threadID)
    {
        var endpoint = string.Format("{0}/v2/threads/{1}", BaseUrl, threadID);

        return GetJsonAsync<ThreadItemInfo>(endpoint);
    }

    /// <summary>
    /// Same route as GetThreadInfo, but MinDate and MaxDate in the query make the helper read the
    /// result as ThreadData.
    /// </summary>
    public Task<Tuple<HttpStatusCode, ThreadData>> GetThreadData(long threadID, long minDate, long maxDate)
    {
        var endpoint = string.Format("{0}/v2/threads/{1}", BaseUrl, threadID);
        System.Collections.Specialized.NameValueCollection qscoll = HttpUtility.ParseQueryString("");
        qscoll.Add("MinDate", minDate.ToString());
        qscoll.Add("MaxDate", maxDate.ToString());
        endpoint += "?" + qscoll.ToString();

        return GetJsonAsync<ThreadData>(endpoint);
    }

    public Task<Tuple<HttpStatusCode, SubmitMessageResult>> SendMessage(long threadID, string message, Guid uid)
    {
        // Messages are posted to the thread's own route, with the caller's uid sent in the body
        // next to the text.
        var endpoint = string.Format("{0}/v2/threads/{1}", BaseUrl, threadID);
        var update = new SubmitMessageRequest
        {
            Message = message,
            UID = uid
        };

        return PostFormJsonAsync<SubmitMessageResult>(endpoint, JsonConvert.SerializeObject(update), RequestDefaults.DefaultOptions, null);
    }

    public Task<Tuple<HttpStatusCode, CreateThreadResult>> CreateThread(long recipientID, long itemID, string message, Guid uid)
    {
        // A new thread is posted to the collection route, with recipient and item ids in the body.
        var endpoint = BaseUrl + "/v2/threads";

        var update = new CreateThreadRequest
        {
            RecipientID = recipientID,
            ItemID = itemID,
            Message = message,
            UID = uid
        };

        return PostFormJsonAsync<CreateThreadResult>(endpoint, JsonConvert.SerializeObject(update), RequestDefaults.DefaultOptions, null);
    }

    public Task<Tuple<HttpStatusCode, DeleteThreadResult>> DeleteThread(long threadID)
    {
        // Same route as GetThreadInfo, told apart only by using the delete helper.
        var endpoint = string.Format("{0}/v2/threads/{1}", BaseUrl, threadID);

        return DeleteJsonAsync<DeleteThreadResult>(endpoint);
    }

    public async Task<Tuple<HttpStatusCode, MarkReadResult>> MarkThreadRead(long threadID)
    {
        // The /read suffix selects the action, and an empty string is posted as the body.
        var endpoint = string.Format("{0}/v2/threads/{1}/read", BaseUrl, threadID);

        return await PostFormJsonAsync<MarkReadResult>(endpoint, "", RequestDefaults.DefaultOptions, null);
    }
}
