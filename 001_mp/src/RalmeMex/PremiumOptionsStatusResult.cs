/*
 * Pairs each premium option with active and expiry flags and an expiry time.
 */
using System;

namespace RalmeMex
{
	public class PremiumOptionStatus
	{
		public EPremiumOption Option;
		public bool Active;
		public bool Expires;
		/// <summary>
		/// Expiry is non-nullable and reads as DateTime.MinValue when never set.
		/// </summary>
		public DateTime Expiry;

		public PremiumOptionStatus()
		{
		}
	}

	public class PremiumOptionsStatusResult
	{
		/// <summary>
		/// The array is null after construction.
		/// </summary>
		public PremiumOptionStatus[] options;
		public PremiumOptionsStatusResult()
		{
		}
	}
}
