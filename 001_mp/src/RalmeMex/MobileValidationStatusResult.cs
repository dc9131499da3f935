/*
 * Reports a mobile number's validation state together with send and failure counters, their
 * limits, a retry delay and an error text.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class MobileValidationStatusResult
	{
		public EMobileValidationStatus Status;
		public int Sends;
		public int MaxSends;
		public bool MaxSendsExceeded;
		public bool CanSendValidation;
		public int Failures;
		public int MaxFailures;
		public bool ValidationBlocked;
		public int RetryMinutes;
		public string Error;
		public string MobileNumber;
		public string MobileNumberWithPrefix;

		/// <summary>
		/// Defaults to ValidationRequired with sending allowed, every counter and limit at zero,
		/// and every string empty rather than null.
		/// </summary>
		public MobileValidationStatusResult()
		{
			Status = EMobileValidationStatus.ValidationRequired;
			Sends = 0;
			MaxSends = 0;
			MaxSendsExceeded = false;
			CanSendValidation = true;
			Failures = 0;
			MaxFailures = 0;
			ValidationBlocked = false;
			RetryMinutes = 0;
			Error = "";
			MobileNumber = "";
			MobileNumberWithPrefix = "";
		}
	}
}
