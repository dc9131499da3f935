/*
 * Holds what the main navigation shows: sign-in state, user and account details, an update notice
 * and account flags. The constructor sets every string to empty and every flag to false, so a view
 * can read them all before any data arrives without null checks.
 */
namespace mp.Core.ViewModels
{
    public class NavMainViewModel
    {
        public bool IsLoggedOn { get; set; }
        public string ProfileImage { get; set; }
        public string Username { get; set; }
        public bool UpdateAvailable { get; set; }
        public string UpdateUri { get; set; }
        public bool ShowAccount { get; set; }
        public bool HasShares { get; set; }
        public bool Impersonating { get; set; }
        public string AccountName { get; set; }
        public string NameOrCompany { get; set; }


        public NavMainViewModel()
        {
            IsLoggedOn = false;
            ProfileImage = "";
            Username = "";
            UpdateAvailable = false;
            UpdateUri = "";
            ShowAccount = false;
            HasShares = false;
            Impersonating = false;
            AccountName = "";
            NameOrCompany = "";
        }
    }
}
