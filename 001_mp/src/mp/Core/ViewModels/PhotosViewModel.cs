/*
 * Holds the photo URLs for a viewer and the index shown, starting at the first photo, with
 * FromOrientationChange set false.
 */
using System.Collections.Generic;


namespace mp.Core.ViewModels
{
    public class PhotosViewModel
    {
        public List<string> PhotoUrls { get; set; }
        public int PhotoIndex { get; set; }
        public bool FromOrientationChange { get; set; }


        public PhotosViewModel()
        {
            PhotoUrls = new List<string>();
            PhotoIndex = 0;
            FromOrientationChange = false;
        }
    }
}
