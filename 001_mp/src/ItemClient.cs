/*
 * Wraps three server operations: fetching an item's mini data, saving a listing and then uploading
 * its photos, and posting a message to an existing or new thread. The first two take their API
 * client from ServiceLocator.Store and the listing formatter from ServiceLocator.Formatter, so the
 * locator must be built before they run. Failures come back as a null result or as a status code
 * inside the returned tuple.
 */
using System;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using RalmeMex;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using Android.Content;
using Android.Util;

class ItemClient
{

	public static async Task<ItemMiniData> GetItemMiniDataAsync(long firstId, long secondId, string key, ApiOptions request, CancellationToken cancellationToken) {

		ItemMiniData result = null;
		var client = ServiceLocator.Store.FetchPage(key, 0, request, cancellationToken);
		var (statusCode, content) = await client.GetItemMiniData(firstId, secondId);
		// Any status other than OK yields null, whatever content came back.
		if (statusCode == HttpStatusCode.OK) {
			result = content;
		}
		return result;
	}

    /// <summary>
    /// The listing is saved first; photos upload only after a save that returned OK with a result
    /// and only when assignPkid is set, because the upload needs the new PKID.
    /// </summary>
    public static async Task<Tuple<HttpStatusCode, RalmeMex.CreateOrUpdateResult>> UploadListingAsync(string token, RalmeMex.ListingDefinition listing, UploadProgressChangedEventHandler progressHandler, UploadFileCompletedEventHandler completedHandler, bool assignPkid) {

	    // The prepared copy has no images and has its title and description truncated. The
	    // caller's listing stays as given until its PKID is set below.
	    ListingDefinition preparedListing = ServiceLocator.Formatter.PrepareListing(listing, false);

		var client = ServiceLocator.Store.FetchPage(token, 0, null, default(CancellationToken));

	    var (status, result) = await client.SaveListing(preparedListing);
	    if ((status == HttpStatusCode.OK) && (result != null)) {

			if (assignPkid)
			{
			   // The PKID goes onto the caller's listing, not the prepared copy, because only the
			   // caller's listing still holds the images to upload.
			   listing.PKID = result.PKID;
			   var (uploadStatus, uploadResult) = await ListingUploader.UploadPhotos(token, listing, progressHandler, completedHandler);
			   // A failed upload replaces the save result in the returned tuple. After a
			   // successful upload, the save's own status and result are returned.
			   if ((uploadStatus != HttpStatusCode.OK) || (uploadResult == null)) {
			    	return Tuple.Create(uploadStatus, uploadResult);
			    }
	        } 
	    }
	    return Tuple.Create(status, result);
    }

	public static async Task<Tuple<HttpStatusCode, RalmeMex.CreateThreadResult>> CreateThreadAsync(ThreadsClient client, long threadId, long categoryId, long itemId, string message, Guid requestId) {
	  if (threadId > 0)
	  {
	  	var (statusCode, submitMessageResult) = await client.SendMessage(threadId, message, requestId);
	  	if (statusCode == HttpStatusCode.OK) {
	  		return Tuple.Create(statusCode, new RalmeMex.CreateThreadResult(){ThreadID = threadId, MessageInfo = submitMessageResult.MessageInfo });
	  	}
	  } else if (itemId > 0) {
	  	return await client.CreateThread(categoryId, itemId, message, requestId);
	  }
	  // Reached when sending to an existing thread fails or when neither id is positive.
	  return new Tuple<HttpStatusCode, RalmeMex.CreateThreadResult>(HttpStatusCode.InternalServerError, null);
	}
}
