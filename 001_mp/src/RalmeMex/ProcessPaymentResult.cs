/*
 * Carries a success flag and an error text. Error starts null.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class ProcessPaymentResult
	{
		public bool Success;
		public string Error;

		public ProcessPaymentResult()
		{
		}
	}
}
