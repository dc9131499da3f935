/*
 * Holds one review as public fields: two integer IDs, a rating, the review text, AddedOn as text
 * and a username.
 */
using Xamarin.Essentials;

namespace RalmeMex
{
	public class DirectoryReview
	{
		public DirectoryReview ()
		{
		}

		public int ID;
		public int ParentNode;
		public int Rating;
		public string Review;
		public string AddedOn;
		public string Username;
	}
	
}
