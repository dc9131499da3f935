/*
 * Shows the pricing breakdown for a new listing before the wizard moves on, using the wizard's
 * shared Model. OnViewCreated binds each price text and optional line, then passes the restored
 * state, or the arguments when there is none, to InitState. When a token is acquired,
 * OnTokenAcquired awaits Model.Init with three clients built from the host activity and only then
 * calls Totals. Totals fills the texts, shows or hides the optional lines from Model.Pricing, and
 * readies the Next button.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace mp.Fragments
{
    public partial class AddListingGetPricingFragment : WizardFragment
    {
        TextView amountText;
        TextView feeText;
        TextView totalText;
        TextView originalFeeText;
        TextView discountFeeText;
        TextView salesTaxText;
        TextView couponCodeText;
        TextView needsAnalysisText;
        CheckBox termsView;

        View needSalesTaxView;
        View needFreeView;
        View discountFeeLineView;
        View discountLineView;
        View couponLineView;
        View needAnalysisView;

        /// <summary>
        /// WizardContainer and Model start null here. Totals reads both without null checks, so
        /// they have to be assigned before a token is acquired, while the button handlers skip the
        /// container call when it is null.
        /// </summary>
        public AddListingGetPricingFragment() : base()
        {
            WizardContainer = null;
            Model = null;
        }


        public override async void OnTokenAcquired()
		{
            // Totals runs only after this await, so the breakdown is drawn from the model as Init
            // leaves it.
            await Model.Init(ClientFact.FetchPage(AuthorizationProvider.Get(Activity), 0, RealHostActivity), ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity), ClientFact.FetchById(0, RealHostActivity));

            Totals();
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_add_listing_get_pricing, container, false);
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            needSalesTaxView = view.FindViewById(Resource.Id.need_sales_tax_container_view);
            needFreeView = view.FindViewById(Resource.Id.need_free_container_view);
            discountFeeLineView = view.FindViewById(Resource.Id.discount_fee_line);
            discountLineView = view.FindViewById(Resource.Id.discount_line);
            couponLineView = view.FindViewById(Resource.Id.coupon_line);
            needAnalysisView = view.FindViewById(Resource.Id.need_analysis_container_view);
            amountText = view.FindViewById<TextView>(Resource.Id.amount_text_view);
            feeText = view.FindViewById<TextView>(Resource.Id.fee_text_view);
            totalText = view.FindViewById<TextView>(Resource.Id.total_text_view);
            originalFeeText = view.FindViewById<TextView>(Resource.Id.originalFee);
            discountFeeText = view.FindViewById<TextView>(Resource.Id.discountFee);
            salesTaxText = view.FindViewById<TextView>(Resource.Id.sales_tax_text_view);
            needsAnalysisText = view.FindViewById<TextView>(Resource.Id.need_analysis_text_view);
            couponCodeText = view.FindViewById<TextView>(Resource.Id.couponCode);  
            termsView = view.FindViewById<CheckBox>(Resource.Id.terms);

            // A restored bundle takes precedence over the fragment's arguments, and Arguments is
            // used only on a fresh start.
            InitState(savedInstanceState ?? Arguments);
        }


        public override void BackClicked()
        {
            WizardContainer?.PrevClicked();
        }


        /// <summary>
        /// Fills the price breakdown from the loaded model, so it runs only after the model's Init, once
        /// views are bound.
        /// </summary>
        void Totals()
		{
            var p = Model.Pricing;

            amountText.Text = ServiceLocator.Formatter.FormatSmallPrice(p.Amount);
            feeText.Text = ServiceLocator.Formatter.FormatSmallPrice(p.Fee);
            totalText.Text = ServiceLocator.Formatter.FormatSmallPrice(p.TotalPrice);

            // Amounts are compared against a 0.001 tolerance rather than zero, so an OriginalFee
            // of 0.0004 counts as none and hides the discounted-fee line.
            discountFeeLineView.SetVisibleOrGone(Math.Abs(p.OriginalFee) > 0.001m);
            originalFeeText.Text = ServiceLocator.Formatter.FormatSmallPrice(p.OriginalFee);

            // The discount line needs both a non-zero original fee and a positive DiscountFee.
            // OriginalFee 5.00 with DiscountFee 1.00 shows it, while DiscountFee 0 hides it.
            discountLineView.SetVisibleOrGone(Math.Abs(p.OriginalFee) > 0.001m && p.DiscountFee > 0.001m);
            discountFeeText.Text = ServiceLocator.Formatter.FormatSmallPrice(p.DiscountFee);

            // Unlike OriginalFee, DiscountFee is not taken as an absolute value, so a negative
            // discount hides this line.
            couponLineView.SetVisibleOrGone(p.DiscountFee > 0.001m);
            salesTaxText.Text = ServiceLocator.Formatter.FormatSmallPrice(p.Tax);

            // The coupon text is toggled by the gap between Fee and CouponTax: Fee 2.50 with
            // CouponTax 2.50 hides it, and Fee 2.50 with CouponTax 2.00 shows it.
            couponCodeText.SetVisibleOrGone(Math.Abs(p.Fee - p.CouponTax) > 0.001m);

            couponCodeText.Text = string.Format(Resources.GetString(Resource.String.add_listing_checkout_coupon_label),
                ServiceLocator.Formatter.FormatSmallPrice(p.Amount), ServiceLocator.Formatter.FormatSmallPrice(p.CouponTax),
                ServiceLocator.Formatter.FormatSmallPrice(p.ComputedCouponFee));

            needSalesTaxView.SetVisibleOrGone(Model.HasCharges);

            // An empty note hides the analysis container, and any other text is shown as it is.
            if (Model.NoteText.Length > 0)
            {
                needAnalysisView.Visibility = ViewStates.Visible;
                needsAnalysisText.Text = Model.NoteText;
            }
            else
            {
                needAnalysisView.Visibility = ViewStates.Gone;
            }

            needFreeView.SetVisibleOrGone(Model.Pricing.InFreeTier);

            // Uses a 0.01 threshold, stricter than the 0.001 used for the coupon line, so a
            // DiscountFee of 0.005 shows the coupon line but leaves the Next button's current
            // text. No else branch resets that text.
            if (Model.Pricing.DiscountFee >= 0.01m)
            {
                WizardContainer.SetButtonText(WizardButton.Next, Resources.GetString(Resource.String.add_listing_checkout_button));
            }

            // The Next button is shown in every case once the breakdown has been drawn.
            WizardContainer.ShowButton(WizardButton.Next, true, true);
        }


        public override bool HasButtonBar()
        {
            return true;
        }


        public override void NextClicked()
        {
            WizardContainer?.NextClicked();
        }
	}
}
