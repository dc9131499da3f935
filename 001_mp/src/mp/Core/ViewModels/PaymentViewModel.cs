namespace mp.Core.ViewModels
{
    public class PaymentViewModel
    {
        public bool PaySingle;
        public decimal AmountExcl;

        public decimal AmountIncl;

        public decimal VATRate;
        public string OrderUID;

        public readonly decimal MinAmount;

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
