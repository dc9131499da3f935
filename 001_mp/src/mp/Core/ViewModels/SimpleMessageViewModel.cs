/*
 * Plain fields describing a message screen: title, body text, icon, and whether each of two
 * buttons shows, with its label.
 */
namespace mp.Core.ViewModels
{
    public class SimpleMessageViewModel
    {
        public string ViewTitle;
        public string Comment;
        public bool HasSecondaryButton;
        public bool HasPrimaryButton;
        public string PrimaryButtonText;
        public string SecondaryButtonText;
        public SimpleMessageIconType Icon;
    }
}
