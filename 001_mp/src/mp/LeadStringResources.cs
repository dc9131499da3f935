/*
 * Gives the texts for the outcome of verifying a phone number, each fetched from the app's string
 * resources through the application context every time its property is read, so nothing is cached
 * here.
 */
using Android.App;

namespace mp
{
	/// <summary>
	/// The texts of the mobile-validation outcome, read from the app's strings.
	/// </summary>
	public static class LeadStringResources
	{
		public static string User_Verification_Successful => Application.Context.GetString(Resource.String.User_Verification_Successful);
		public static string User_Verification_Failed => Application.Context.GetString(Resource.String.User_Verification_Failed);
		public static string An_error_occurred_while_verifying_your_phone_number => Application.Context.GetString(Resource.String.An_error_occurred_while_verifying_your_phone_number);
		public static string User_Verification_Has_Not_Been_Completed => Application.Context.GetString(Resource.String.User_Verification_Has_Not_Been_Completed);
		/// <summary>
		/// This text prompts the user to verify their number, rather than reporting a verification
		/// result.
		/// </summary>
		public static string Verify_your_number_to_have_your_posts_showed_first => Application.Context.GetString(Resource.String.Verify_your_number_to_have_your_posts_showed_first);
	}
}
