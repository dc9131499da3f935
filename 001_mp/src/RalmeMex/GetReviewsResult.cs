/*
 * Returns a batch of reviews with two counts, Results and TotalResults. Both start at 0 and
 * Reviews starts as an empty array, so an unfilled result reads as no reviews rather than null.
 */
namespace RalmeMex
{
	public class GetReviewsResult
	{
		public GetReviewsResult ()
		{
			_Results = 0;
			_TotalResults = 0;
			_Reviews = new DirectoryReview[0];
		}

		private DirectoryReview[] _Reviews;
		private int _Results;
		private int _TotalResults;

		public DirectoryReview[] Reviews {
			get { return _Reviews; }
			set { _Reviews = value; }
		}

		public int Results {
			get { return _Results; }
			set { _Results = value; }
		}
		public int TotalResults {
			get { return _TotalResults; }
			set { _TotalResults = value; }
		}
	}
}
