/*
 * Holds the fields a sign-up form collects, from personal and login details to an optional company
 * with a business flag, for the form to read and write directly.
 */
namespace mp.Core.ViewModels
{
    public class SignUpViewModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string Company { get; set; }
        public bool IsBusiness { get; set; }

        /// <summary>
        /// Text fields start as empty strings rather than null, so code reading them before the
        /// user types can compare or measure them without a null check.
        /// </summary>
        public SignUpViewModel()
        {
            Name = "";
            Email = "";
            Telephone = "";
            Username = "";
            Password = "";
            ConfirmPassword = "";
            Company = "";
            IsBusiness = false;
        }

        public bool ValidateStep1()
        {
            return true;
        }

        public bool ValidateStep2()
        {
            return true;
        }
    }

}
