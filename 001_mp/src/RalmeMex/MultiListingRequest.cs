/*
 * Carries an array of listing ids and a payment-authorisation value.
 */
namespace RalmeMex
{
	public class MultiListingRequest
	{
		private long[] m_items;
		private EPaymentAuth m_paymentAuth;

		#region Properties.
		public long[] Items
		{
			get { return m_items; }
			set { m_items = value; }
		}
		public EPaymentAuth PaymentAuth
		{
			get { return m_paymentAuth; }
			set { m_paymentAuth = value; }
		}
		#endregion // Properties.

		public MultiListingRequest()
		{
			// PaymentAuth starts as Undefined, while Items stays null until assigned.
			this.PaymentAuth = EPaymentAuth.Undefined;
		}
	}
}
