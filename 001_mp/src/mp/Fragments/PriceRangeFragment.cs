/*
 * Lets the user pick a price range with two sliders whose positions index a table of 101 rising
 * prices built in the constructor. The range lives in minPrice and maxPrice. NewInstance and the
 * saved-state bundle carry it as doubles, and OnViewCreated pushes it onto the sliders and labels.
 * A user drag reads the table, keeps min from passing max, relabels and raises Changed, while
 * GetPriceRange hands the pair out. Position 0 on the min slider and 100 on the max slider stand
 * for no bound, held as minPriceSentinel and maxPriceSentinel.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace mp.Fragments {
    public partial class PriceRangeFragment : BaseFragment {
        #region Events
        /// <summary>
        /// Raised after each user drag of either slider, and again when the search button is
        /// pressed.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Raised from OnDestroy, so it fires when the fragment is torn down rather than when a
        /// button is tapped.
        /// </summary>
        public event EventHandler Dismissed;
        #endregion

        #region Event Handlers
        public class SeekBarEventArgs {
            public int Progress;
            public bool FromUser;
        }

        public delegate void SeekBarEventHandler(object sender, SeekBarEventArgs args);
        /// <summary>
        /// Turns the Java listener interface into C# events so that each slider gets its own
        /// listener and handler; this fragment subscribes only ProgressChanged.
        /// </summary>
        class SeekBarListener : Java.Lang.Object, Android.Widget.SeekBar.IOnSeekBarChangeListener {
            #region Events
            public event SeekBarEventHandler ProgressChanged;
            public event EventHandler StartTrackingTouch;
            public event EventHandler StopTrackingTouch;
            #endregion

            #region IOnSeekBarChangeListener Members
            /// <summary>
            /// Passes on Android's fromUser flag, which the fragment uses to ignore progress it set
            /// itself.
            /// </summary>
            public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser) {
                if (ProgressChanged != null) {
                    ProgressChanged(seekBar, new SeekBarEventArgs() {
                        Progress = progress,
                        FromUser = fromUser
                    });
                }
            }

            public void OnStartTrackingTouch(SeekBar seekBar) {
                if (StartTrackingTouch != null) {
                    StartTrackingTouch(seekBar, new EventArgs() {
                    });
                }
            }

            public void OnStopTrackingTouch(SeekBar seekBar) {
                if (StopTrackingTouch != null) {
                    StopTrackingTouch(seekBar, new EventArgs() {
                    });
                }
            }
            #endregion
        }
        #endregion

        #region Fields
        SeekBar seekBarMinPrice;
        SeekBar seekBarMaxPrice;
        TextView textMinPrice;
        TextView textMaxPrice;
        /// <summary>
        /// Maps slider position to price, indexed 0 to 100; the constructor sets the steps.
        /// </summary>
        long[] priceValues;
        /// <summary>
        /// A value of 0 (minPriceSentinel) or less means no lower bound; maxPrice at or above
        /// maxPriceSentinel means no upper bound.
        /// </summary>
        decimal minPrice;
        decimal maxPrice;
        #endregion

        #region Constructors
        /// <summary>
        /// Fills priceValues by adding a step chosen from the running total before each add: 10
        /// below 200, 100 below 5000, 1000 below 20000, 10000 below 100000, then 100000. Entry i is
        /// the total after i+1 steps, so the table starts at 10 and holds 200 at index 19, 300 at
        /// 20, 5000 at 67, 20000 at 82 and 100000 at 90. It ends at 1100000 at index 100.
        /// </summary>
        public PriceRangeFragment()
        {
            this.priceValues = new long[101];
            int increment;
            long price = 0;
            for(int i = 0 ; i < 101 ; i++) {
                if(price < 200) {
                    increment = 10;
                }
                else if(price < 5000) {
                    increment = 100;
                }
                else if(price < 20000) {
                    increment = 1000;
                }
                else if(price < 100000) {
                    increment = 10000;
                }
                else {
                    increment = 100000;
                }
                price += increment;
                this.priceValues[i] = price;
            }
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// Sets the range before the fragment is attached and copies it into Arguments when that
        /// bundle exists, since SaveState skips null.
        /// </summary>
        public static PriceRangeFragment NewInstance(decimal minPrice, decimal maxPrice) {
            var frag = new PriceRangeFragment();
            frag.minPrice = minPrice;
            frag.maxPrice = maxPrice;
            frag.SaveState(frag.Arguments);
            return frag;
        }

        const string ARG_MINPRICE = "minprice";
        const string ARG_MAXPRICE = "maxprice";

        /// <summary>
        /// Larger than any table entry, so it marks an open upper end rather than a real price.
        /// </summary>
        static readonly decimal maxPriceSentinel = new decimal(10000000000L);
        static readonly decimal minPriceSentinel = 0.0m;

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
            // Saved instance state, when present, takes precedence over the arguments written by
            // NewInstance.
            LoadState(savedInstanceState ?? Arguments);
        }

        void SaveState(Bundle b)
        {
            if(b != null) {
                // Stored as doubles, so LoadState casts back to decimal; the table values and both
                // sentinels are whole numbers that a double holds exactly.
                b.PutDouble(ARG_MINPRICE, (double)minPrice);
                b.PutDouble(ARG_MAXPRICE, (double)maxPrice);
            }
        }

        void LoadState(Bundle b)
        {
            if(b != null) {
                minPrice = (decimal)b.GetDouble(ARG_MINPRICE, 0);
                // A missing max falls back to the sentinel, meaning no upper bound, and a missing
                // min falls back to 0, meaning no lower bound.
                maxPrice = (decimal)b.GetDouble(ARG_MAXPRICE, (double)maxPriceSentinel);
            }
        }
        #endregion

        #region Event Handlers
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_price_range, container, false);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            OnDismissed();
        }

        void SeekBarMinPrice_ProgressChanged(object sender, SeekBarEventArgs args)
        {
            // Progress written by code, as in the clamps and PriceRangeToSeekBarValues, arrives
            // with FromUser false. It therefore neither recomputes the price nor raises Changed.
            if(args.FromUser) {
                MinPriceChanged();
                RaiseChangedEvent();
            }
        }

        void SeekBarMaxPrice_ProgressChanged(object sender, SeekBarEventArgs args)
        {
            if(args.FromUser) {
                MaxPriceChanged();
                RaiseChangedEvent();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the range with the sentinels left in place, so 0 and maxPriceSentinel reach the
        /// caller unchanged for open ends.
        /// </summary>
        public void GetPriceRange(out decimal minp, out decimal maxp)
        {
            minp = minPrice;
            maxp = maxPrice;
        }

        /// <summary>
        /// Moves both sliders to match the current range; needs the views looked up in
        /// OnViewCreated.
        /// </summary>
        void PriceRangeToSeekBarValues()
        {
            int newProgress;
            newProgress = MapPriceToProgress(minPrice, true);
            seekBarMinPrice.Progress = newProgress;
            newProgress = MapPriceToProgress(maxPrice, false);
            seekBarMaxPrice.Progress = newProgress;
        }

        void PriceRangeToTextValues()
        {
            textMinPrice.Text = BuildMinString(true, true);
            textMaxPrice.Text = BuildMaxString(true, true);
        }

        /// <summary>
        /// Returns the first index i from 1 to 99 where priceValues[i-1] &lt; p ≤ priceValues[i].
        /// For example, p = 150 falls between 140 and 150 and gives 14. allowZero chooses the
        /// slider: true gives 0 for the empty min and 100 past the table, false gives 100 for the
        /// max at or above maxPriceSentinel and 99 otherwise past the table.
        /// </summary>
        int MapPriceToProgress(decimal p, bool allowZero)
        {
            if(p <= decimal.Zero) {
                return allowZero ? 0 : 100;
            }
            for(int i = 1 ; i < 100 ; i++) {
                if(p > priceValues[i - 1] && p <= priceValues[i]) {
                    return i;
                }
            }
            return (allowZero || p >= maxPriceSentinel) ? 100 : 99;
        }

        /// <summary>
        /// Reads the table at the slider position, with position 0 meaning no lower bound, then
        /// pulls min down to max if it passed it. For example, with max 300 and the slider at 30,
        /// priceValues[30] is 1300, so min becomes 300 and the slider moves back to 20.
        /// </summary>
        void MinPriceChanged()
        {
            int newProgress = seekBarMinPrice.Progress;
            if(newProgress > 0) {
                minPrice = priceValues[newProgress];
            }
            else {
                minPrice = minPriceSentinel;
            }
            if(minPrice > maxPrice) {
                minPrice = maxPrice;
                newProgress = MapPriceToProgress(minPrice, true);
                seekBarMinPrice.Progress = newProgress;
            }
            textMinPrice.Text = BuildMinString(true, true);
        }

        /// <summary>
        /// Mirrors MinPriceChanged: position 100 means no upper bound, and a max below min is
        /// raised to min, with the slider moved using allowZero false. With min 1300 and the slider
        /// at 20 (300), max becomes 1300 and the slider returns to 30.
        /// </summary>
        void MaxPriceChanged()
        {
            int newProgress = seekBarMaxPrice.Progress;
            if(newProgress < 100) {
                maxPrice = priceValues[newProgress];
            }
            else {
                maxPrice = maxPriceSentinel;
            }
            if(maxPrice < minPrice) {
                maxPrice = minPrice;
                newProgress = MapPriceToProgress(maxPrice, false);
                seekBarMaxPrice.Progress = newProgress;
            }
            textMaxPrice.Text = BuildMaxString(true, true);
        }

        /// <summary>
        /// Formats min with its decimal value, so min 150 with symbol true gives "min €150". At or
        /// below 0 it gives the fixed zero text or an empty string, depending on valuesIfSentinel,
        /// whatever symbol is.
        /// </summary>
        string BuildMinString(bool symbol, bool valuesIfSentinel)
        {
            var formatString = symbol ? "min €{0}" : "min {0}";
            var valueIfSentinelString = valuesIfSentinel ? "min €0" : "";
            if(minPrice <= minPriceSentinel) {
                return valueIfSentinelString;
            }
            return string.Format(formatString, minPrice);
        }

        /// <summary>
        /// Same pattern for max. Only the symbol form adds a trailing plus, and at or above the
        /// sentinel the fixed open-ended text is used.
        /// </summary>
        string BuildMaxString(bool symbol, bool valuesIfSentinel)
        {
            var formatString = symbol ? "max €{0}+" : "max {0}";
            var valueIfSentinelString = valuesIfSentinel ? "max €10000000000+" : "";
            if(maxPrice >= maxPriceSentinel) {
                return valueIfSentinelString;
            }
            return string.Format(formatString, maxPrice);
        }

        void RaiseChangedEvent()
        {
            Changed?.Invoke(this, new EventArgs());
        }

        void OnDismissed()
        {
            if(Dismissed != null) {
                Dismissed(this, new EventArgs());
            }
        }

        void OnSearch_Click(object sender, EventArgs e)
        {
            PerformSearch();
        }

        void OnCancel_Click(object sender, EventArgs e)
        {
            PerformCancel();
        }
        #endregion

        /// <summary>
        /// Looks up the views, gives each slider its own listener, wires the buttons, then shows
        /// the current range. The two final calls need the field lookups above.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            seekBarMinPrice = view.FindViewById<SeekBar>(Resource.Id.seekBarMinPrice);
            seekBarMaxPrice = view.FindViewById<SeekBar>(Resource.Id.seekBarMaxPrice);
            textMinPrice = view.FindViewById<TextView>(Resource.Id.textMinPrice);
            textMaxPrice = view.FindViewById<TextView>(Resource.Id.textMaxPrice);

            var minListener = new SeekBarListener();
            minListener.ProgressChanged += SeekBarMinPrice_ProgressChanged;
            seekBarMinPrice.SetOnSeekBarChangeListener(minListener);
            var maxListener = new SeekBarListener();
            maxListener.ProgressChanged += SeekBarMaxPrice_ProgressChanged;
            seekBarMaxPrice.SetOnSeekBarChangeListener(maxListener);

            view.FindViewById<TextView>(Resource.Id.buttonSearch).Click += OnSearch_Click;
            view.FindViewById<TextView>(Resource.Id.buttonCancel).Click += OnCancel_Click;

            PriceRangeToSeekBarValues();
            PriceRangeToTextValues();
        }

        /// <summary>
        /// Keeps the range and goes back to the filter home page.
        /// </summary>
        void PerformSearch()
        {
            // Raised here even when no slider moved, so a subscriber can read the range through
            // GetPriceRange on search.
            RaiseChangedEvent();
            (ParentFragment as IFilterContainer)?.HomeFilter(true);
        }

        /// <summary>
        /// Leaves the page without handing on the range.
        /// </summary>
        void PerformCancel()
        {
            (ParentFragment as IFilterContainer)?.HomeFilter(true);
        }
    }
}
