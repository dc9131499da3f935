/*
 * Result of deleting a listing photo, carrying the main photo's index.
 */
namespace RalmeMex
{
    public class ListingPhotoDeleteResult
    {
        public int MainPhotoIndex { get; set; }
    }
}
