namespace mp.Core.ViewModels
{
    /// <summary>
    /// Where the upload of a listing photo stands.
    /// </summary>
    public enum ImageUploadState
    {
        Pending = 0
    }
}
