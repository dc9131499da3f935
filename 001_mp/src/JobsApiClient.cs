/*
 * Wraps the job endpoints of an HTTP API. Each method builds a URL from BaseUrl plus looked-up
 * path and parameter strings and sends it through request helpers inherited from ApiClient. A 200
 * response body is turned into a typed result with Json.NET. Failures surface in different shapes:
 * the search, featured and applications calls return the status with the result, job detail and
 * submissions return null, and the site-visit call returns a bool.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using RalmeMex;
using Newtonsoft.Json;

public class JobsApiClient : ApiClient
{
    /// <summary>
    /// Every argument goes unchanged to ApiClient, so a null endpoint, zero timeout or default
    /// token mean whatever the base class makes of them.
    /// </summary>
    public JobsApiClient(
        System.Net.Http.HttpClient httpClient, 
        string endpoint = null, 
        int requestTimeout = 0, 
        ApiOptions apiOptions = null, 
        System.Threading.CancellationToken timeoutCancellationToken = default(System.Threading.CancellationToken)
    ) : base(httpClient, endpoint, requestTimeout, apiOptions, timeoutCancellationToken)
    {
    }

    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, JobListingResults>> SearchJobs(int start, int size, bool showTestJobsAndApplications, SortMode sortMode, JobFilters filters) {
        // An empty parse yields an encoding name-value collection, so ToString escapes each value
        // and joins the pairs; for example, start 20 and size 10 go in as "20" and "10" with no
        // range check.
        var queryString = HttpUtility.ParseQueryString(string.Empty);
        queryString.Add(StringLookup.GetString(27318), start.ToString());
        queryString.Add(StringLookup.GetString(27312), size.ToString());
        queryString.Add(StringLookup.GetString(27320), showTestJobsAndApplications ? StringLookup.GetString(27272) : StringLookup.GetString(27274));
        // The sort mode travels as its underlying integer, so renumbering SortMode members changes
        // what the server receives.
        queryString.Add(StringLookup.GetString(27286), ((int)sortMode).ToString());

        // Work around HTTP GET with body not working
        // https://github.com/dotnet/corefx/issues/32414
        string url = $"{BaseUrl}{StringLookup.GetString(27295)}{queryString.ToString()}{StringLookup.GetString(27289)}{filters.ToQueryString(StringLookup.GetString(27367))}";

        var response = await this.Get(url, null);
        if ((int)response.StatusCode == (int)HttpStatusCode.OK)
        {
            // A malformed body is swallowed here; the caller sees the original status with null
            // results.
            try
            {
                JobListingResults jobListingResults = JsonConvert.DeserializeObject<JobListingResults>(response.Content);
                return new Tuple<HttpStatusCode, JobListingResults>(HttpStatusCode.OK, jobListingResults);
            }
            catch (Exception)
            {
            }
        }
        
        return new Tuple<HttpStatusCode, JobListingResults>(response.StatusCode, null);
    }

    public async System.Threading.Tasks.Task<JobDetail> GetJobDetail(long id) {
        string url = String.Format(StringLookup.GetString(27365), BaseUrl, id);

        var response = await this.Get(url, null);
        // A non-200 status and an unparseable body both end in null, so callers cannot tell the
        // two apart.
        if ((int)response.StatusCode == (int)HttpStatusCode.OK)
        {
            try
            {
                return JsonConvert.DeserializeObject<JobDetail>(response.Content);
            }
            catch (Exception)
            {
            }
        }
        
        return null;
    }

    public async System.Threading.Tasks.Task<Tuple<HttpStatusCode, JobListingResults>> GetFeaturedJobs(int userId = 4)
    {
        var queryString = System.Web.HttpUtility.ParseQueryString(string.Empty);
        queryString.Add(StringLookup.GetString(27369), userId.ToString());

        var url = String.Format(StringLookup.GetString(27379), BaseUrl, queryString.ToString());

        return await GetJsonAsync<JobListingResults>(url);
    }

    public async System.Threading.Tasks.Task<Tuple<HttpStatusCode, UserApplicationsForJob>> GetApplicationsForJob(long jobId, bool includeWithdrawn)
    {
        // String.Format renders includeWithdrawn through bool.ToString, putting "True" or "False"
        // into the URL.
        var url = String.Format(StringLookup.GetString(27340), BaseUrl, jobId, includeWithdrawn);
        return await GetJsonAsync<UserApplicationsForJob>(url);
    }

    public async System.Threading.Tasks.Task<ApplyJobResult> SubmitApplication(JobApplication jobApplication)
    {
        var path = String.Format(StringLookup.GetString(27964), BaseUrl);
        var query = jobApplication.ToNameValueCollection();

        var response = await SendContentAsync(path, "", RequestDefaults.Post, null, query, null, null);
        if ((int)response.StatusCode == (int)HttpStatusCode.OK)
        {
            // Unlike in the search and detail calls, parsing here is not guarded, so a malformed
            // 200 body throws to the caller.
            return JsonConvert.DeserializeObject<ApplyJobResult>(response.Content);
        }

        return null;
    }

    public async System.Threading.Tasks.Task<ApplyJobResult> SubmitApplicationWithAttachment(JobApplication jobApplication, string resumeFilePath)
    {
        var path = String.Format(StringLookup.GetString(27920), BaseUrl);
        var query = jobApplication.ToNameValueCollection();
        List<TextRecord> fileParameterList = null;
        // With a null or empty path no file record is built and the file list stays null, so only
        // the target path differs from SubmitApplication.
        if (!string.IsNullOrEmpty(resumeFilePath))
        {
            // The record pairs two looked-up strings with the application's CVName and the local
            // path; the file's existence is not checked here.
            TextRecord fileParameter = new TextRecord()
            {
                FirstValue = StringLookup.GetString(28013),
                SecondValue = jobApplication.CVName,
                ThirdValue = resumeFilePath,
                FourthValue = StringLookup.GetString(28008),
            };
            fileParameterList = new List<TextRecord>() { fileParameter };
        }

        var response = await SendContentAsync(path, "", RequestDefaults.Post, null, query, fileParameterList, null);
        if ((int)response.StatusCode == (int)HttpStatusCode.OK)
        {
            return JsonConvert.DeserializeObject<ApplyJobResult>(response.Content);
        }

        return null;
    }

    /// <summary>
    /// Counts a visit of the job's own site, made from the job's details; true when the server
    /// took it.
    /// </summary>
    public async System.Threading.Tasks.Task<bool> RecordJobSiteVisit(long jobId)
    {
        // BaseUrl is joined to the relative path with no separator added, and the POST carries a
        // null payload.
        var response = await PostJsonAsync(String.Format("{0}jobs/{1}/sitevisit", BaseUrl, jobId), null);
        return (int)response.StatusCode == (int)HttpStatusCode.OK;
    }
}
