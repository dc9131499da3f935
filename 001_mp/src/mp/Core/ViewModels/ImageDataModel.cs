/*
 * Tracks one image's url, local path, label, server index, selection, on-server flag and upload
 * state behind plain properties.
 */
namespace mp.Core.ViewModels
{
    public class ImageDataModel
    {
        public ImageDataModel()
        {
            // The constructor sets only the two flags, going through the properties; url, path and
            // label stay null, serverindex stays 0 and UploadState holds the enum's default value,
            // so callers must assign the ones they need.
            selected = false;
            onserver = false;
        }

        string image_url;
        string image_path;
        string image_label;
        bool on_server;
        int server_index;
        bool is_selected;

        public string url
        {
            get { return image_url; }
            set { image_url = value; }
        }
        public string path
        {
            get { return image_path; }
            set { image_path = value; }
        }
        public string label
        {
            get { return image_label; }
            set { image_label = value; }
        }
        public bool onserver
        {
            get { return on_server; }
            set { on_server = value; }
        }
        public int serverindex
        {
            get { return server_index; }
            set { server_index = value; }
        }
        public bool selected
        {
            get { return is_selected; }
            set { is_selected = value; }
        }

        ImageUploadState upload_state;

        /// <summary>
        /// Where the upload of this photo stands.
        /// </summary>
        public ImageUploadState UploadState
        {
            get { return upload_state; }
            set { upload_state = value; }
        }
    }
}
