namespace mp.Core.ViewModels
{
    public class PaymentViewModel
    {
        public bool PaySingle;
        decimal amountExcl, vatRate;
        /// <summary>
        /// Setting the amount or the VAT rate works AmountIncl out again.
        /// </summary>
        public decimal AmountExcl { get { return amountExcl; } set { amountExcl = value; CalcAmountIncl(); } }

        public decimal AmountIncl;

        public decimal VATRate { get { return vatRate; } set { vatRate = value; CalcAmountIncl(); } }
        public string OrderUID;

        /// <summary>
        /// The single fee and the lowest amount of the payment slider, which runs up to 240 in
        /// steps of 5.
        /// </summary>
        public readonly decimal MinAmount = 40;

        /// <summary>
        /// VATRate is a percentage, for example 100 excl at 15 gives 115.00 incl. The result is not
        /// rounded.
        /// </summary>
        public void CalcAmountIncl()
        {
            AmountIncl = (1.0m + VATRate / 100.0m) * AmountExcl;
        }
    }
}
