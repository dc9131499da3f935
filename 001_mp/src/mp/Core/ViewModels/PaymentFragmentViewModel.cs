/*
 * Holds a cost without VAT, the VAT rate and a cost with VAT; nothing here works one out from the
 * others.
 */
namespace mp.Core.ViewModels
{
    public class PaymentFragmentViewModel
    {
        public decimal CostExcl;
        public double VATRate;
        public decimal CostIncl;
    }
}
