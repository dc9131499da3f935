using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RalmeMex;

/// <summary>
/// Uploads the photos of a saved listing, one at a time: every image whose Url is a file on the
/// device. The first failed upload ends the run and its status is returned.
/// </summary>
static class ListingUploader
{
    public static async Task<Tuple<HttpStatusCode, CreateOrUpdateResult>> UploadPhotos(string token, ListingDefinition listing, UploadProgressChangedEventHandler progressHandler, UploadFileCompletedEventHandler completedHandler)
    {
        var client = ServiceLocator.Store.FetchPage(token, 0, null, default(CancellationToken));
        foreach (var images in listing.Images ?? new Image[0][])
        {
            foreach (var image in images)
            {
                if (image == null || !File.Exists(image.Url))
                {
                    continue;
                }
                var (status, uploaded) = await client.UploadPhoto(listing.PKID, image.Url, "image/jpeg", progressHandler, completedHandler);
                if ((status != HttpStatusCode.OK) || (uploaded == null))
                {
                    return Tuple.Create(status, (CreateOrUpdateResult)null);
                }
            }
        }
        return Tuple.Create(HttpStatusCode.OK, new CreateOrUpdateResult { PKID = listing.PKID, Success = true });
    }
}
