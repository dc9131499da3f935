/*
 * Holds the filter state for a listing search page and turns it into search or saved-search
 * requests. Unset values use sentinels: -1 for ids and numeric filters, empty strings and arrays,
 * and MaxPriceValue for no upper price. The filter group that applies is chosen from the
 * category's PriceFor kind, which gives car, property or generic filters. FilterCount,
 * ToSearchFilters, ToSavedSearch and FromSavedSearch all branch the same way, so a field added to
 * one group must be handled in each of them. ToSavedSearch and FromSavedSearch share one mapping
 * onto numbered SavedSearch slots and must stay in step.
 */
using System;


using System.Collections.Generic;
using System.Linq;

using RalmeMex;
using Newtonsoft.Json;

namespace mp.Core.Models {
	public class PageFilters {
		/// <summary>
		/// Sentinel for no upper price limit. init sets MaxPrice to it, and FilterCount counts a
		/// max price only when it is below this. ToSavedSearch stores it as 0, and FromSavedSearch
		/// maps any stored value under 0.01 back to it.
		/// </summary>
		public static decimal MaxPriceValue = 10000000000;

		private string _Query;
		public string Query {
			get { return _Query; }
			set { _Query = value; }
		}

		private decimal _MinPrice;
		public decimal MinPrice {
			get { return _MinPrice; }
			set { _MinPrice = value; }
		}


		private decimal _MaxPrice;
		public decimal MaxPrice {
			get { return _MaxPrice; }
			set { _MaxPrice = value; }
		}


		private long _SectionId;
		public long SectionId {
			get { return _SectionId; }
			set { _SectionId = value; }
		}


		private long _CategoryId;
		public long CategoryId {
			get { return _CategoryId; }
			set { _CategoryId = value; }
		}


		private string _Seller;
		public string Seller {
			get { return _Seller; }
			set { _Seller = value; }
		}

		private bool _ExcludeAgents;
		public bool ExcludeAgents {
			get { return _ExcludeAgents; }
			set { _ExcludeAgents = value; }
		}


		private ItemCondition _Condition;
		public ItemCondition Condition {
			get { return _Condition; }
			set { _Condition = value; }
		}


		private bool _BuyNowOnly;
		public bool BuyNowOnly {
			get { return _BuyNowOnly; }
			set { _BuyNowOnly = value; }
		}


		private bool _WantedOnly;
		public bool WantedOnly {
			get { return _WantedOnly; }
			set { _WantedOnly = value; }
		}


		private string _VehicleMake;
		public string VehicleMake {
			get { return _VehicleMake; }
			set { _VehicleMake = value; }
		}


		private string _VehicleModel;
		public string VehicleModel {
			get { return _VehicleModel; }
			set { _VehicleModel = value; }
		}


		private int _Fuel;
		public int Fuel {
			get { return _Fuel; }
			set { _Fuel = value; }
		}


		private int _Transmission;
		public int Transmission {
			get { return _Transmission; }
			set { _Transmission = value; }
		}


		private int _Doors;
		public int Doors {
			get { return _Doors; }
			set { _Doors = value; }
		}


		private int[] _PropertyTypes;
		public int[] PropertyTypes {
			get { return _PropertyTypes; }
			set { _PropertyTypes = value; }
		}


		private int _Bedrooms;
		public int Bedrooms {
			get { return _Bedrooms; }
			set { _Bedrooms = value; }
		}

		private bool _HasPool;
		public bool HasPool {
			get { return _HasPool; }
			set { _HasPool = value; }
		}

		private int _RegionId;
		public int RegionId {
			get { return _RegionId; }
			set { _RegionId = value; }
		}


		private long[] _LocalityIds;
		public long[] LocalityIds {
			get { return _LocalityIds; }
			set { _LocalityIds = value; }
		}

		/// <summary>
		/// Rows read by GetCategoryList: index 1 holds a category id and index 2 holds its result
		/// count.
		/// </summary>
		private int[][] _CategoryCounts;
		public int[][] CategoryCounts {
			get { return _CategoryCounts; }
			set { _CategoryCounts = value; }
		}


		public const string Default = "";

		public PageFilters() {
			init();
		}

		/// <summary>
		/// Resets every filter to its unset value. Both constructors, Clear and ClearAllButQuery
		/// all go through here, so a new field needs its default added here.
		/// </summary>
		private void init() {
			Query = PageFilters.Default;
			MinPrice = 0;
			MaxPrice = MaxPriceValue;
			SectionId = -1;
			CategoryId = -1;
			Seller = "";
			ExcludeAgents = false;
			Condition = ItemCondition.Any;
			BuyNowOnly = false;
			WantedOnly = false;
			VehicleMake = PageFilters.Default;
			VehicleModel = PageFilters.Default;
			PropertyTypes = new int[]{ };
			Bedrooms = -1;
			HasPool = false;
			RegionId = -1;
			LocalityIds = new long[]{ };
			Fuel = -1;
			Transmission = -1;
			Doors = -1;
			CategoryCounts = new int[][]{ };
		}

		/// <summary>
		/// init runs first because FromSavedSearch assigns only the fields of the matching filter
		/// group; the other fields keep their defaults. For example, a car search leaves
		/// PropertyTypes empty and Bedrooms at -1.
		/// </summary>
		public PageFilters(SavedSearch ss) {
			init();
			FromSavedSearch(ss);
		}

		public void Clear() {
			init();
		}

		public void ClearAllButQuery() {
			// The search text is saved before init overwrites it, then restored.
			string q = Query;
			init();
			Query = q;
		}

		public string GetConditionString() {
			// Each Get...String method delegates to ServiceLocator.Formatter and passes an empty
			// fallback string.
			return ServiceLocator.Formatter.ItemConditionLabel(this.Condition);
		}


		public string GetVehicleMakeString() { 
			return ServiceLocator.Formatter.ValueOrEmpty(this.VehicleMake, "");
		}


		public string GetVehicleModelString() {
			return ServiceLocator.Formatter.NonEmptyOrFallback(VehicleModel, "");
		}


		public string GetPropertyTypeString() {
			return ServiceLocator.Formatter.GetPropertyTypes(PropertyTypes.ToList(), "");
		}

		public string GetPropertyBedroomsString() { 
			return ServiceLocator.Formatter.GetPropertyBedrooms(Bedrooms, "", true);
		}


		public string GetLocalityString() { 
			return ServiceLocator.Formatter.GetLocalityNames(LocalityIds, "");
		}


		public string GetRegionString() {
			return ServiceLocator.Formatter.GetRegionName((long)RegionId, "");
		}


		public string GetFuelString() { 
			return ServiceLocator.Formatter.GetFuel(this.Fuel, "");
		}


		public string GetTransmissionString() {
			return ServiceLocator.Formatter.GetTransmission(Transmission, "");
		}


		public string GetDoorsString() {
			return ServiceLocator.Formatter.GetDoors(Doors, "");
		}


		public string GetMinPriceString() {
			return ServiceLocator.Formatter.FormatDecimalPrice(MinPrice, "");
		}


		public string GetMaxPriceString() {
			return ServiceLocator.Formatter.FormatSmallPrice(MaxPrice, "");
		}

		public bool IsAdvancedSearch() {
			return (IsVehicleSearch() || IsPropertySearch());
		}

		/// <summary>
		/// True only for section id 2 when at least one vehicle filter differs from its unset
		/// value. Unlike HasCarFilters, it tests the section id directly rather than the PriceFor
		/// kind.
		/// </summary>
		public bool IsVehicleSearch() { 
			if (SectionId == 2 && 
				(VehicleMake != "" ||
					VehicleModel != "" ||
					Fuel > -1 ||
					Transmission > -1 ||
					Doors > -1)) {
				return true;
			}
			return false;
		}

		public bool IsPropertySearch() {
			// Same test for section id 3 against the property type, region and locality filters;
			// Bedrooms and HasPool are not checked here.
			if (SectionId == 3 && 
				(PropertyTypes.Length > 0 ||
					RegionId > -1 ||
					LocalityIds.Length > 0)) {
				return true;
			}
			return false;
		}


		public bool IsQuerySearch() {
			// Null, empty or whitespace-only text counts as no query.
			if (String.IsNullOrWhiteSpace(Query)) {
				return false;
			}
			return true;
		}


		public bool HasCarFilters() {
			return IsCarsCategory(SectionId, CategoryId, WantedOnly);
		}


		public bool HasPropertyFilters() {
			return IsPropertyCategory(SectionId, CategoryId, WantedOnly);
		}


		/// <summary>
		/// Counts only filters other than section and category. More than one filter always
		/// qualifies; exactly one qualifies only when no section and no category are chosen. For
		/// example, count 1 with SectionId 5 gives false, while count 1 with both at -1 gives true.
		/// Calling this also runs FilterCount's state resets.
		/// </summary>
		public bool HasFilterExcludingCategory() {
			int count = FilterCount();
			if (count > 1 || (count == 1 && SectionId == -1 && CategoryId == -1)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts the active filters of the group chosen by HasCarFilters, then HasPropertyFilters,
		/// in that order. It also writes state: car and property searches reset Condition,
		/// WantedOnly and BuyNowOnly, and generic searches clear ExcludeAgents, so filters outside
		/// the chosen group are dropped.
		/// </summary>
		public int FilterCount() {
			int count = 0;
			// Seller counts as a filter in every group.
			if (!string.IsNullOrEmpty(Seller)) {
				count++;
			}
			if (HasCarFilters()) {
				if (Fuel > -1) {
					count++;
				}
				if (Transmission > -1) {
					count++;
				}
				if (Doors > -1) {
					count++;
				}
				// VehicleMake and VehicleModel must be non-null here, since their Length is read.
				if (VehicleMake.Length > 0) {
					count++;
				}
				if (VehicleModel.Length > 0) {
					count++;
				}
				// Car and property searches count the min and max price as two filters, but the
				// generic branch counts a price range as one. For example, MinPrice 100 with
				// MaxPrice 500 gives 2 here and 1 there.
				if (MinPrice > 0) {
					count++;
				}
				if (MaxPrice < MaxPriceValue) {
					count++;
				}
				if (ExcludeAgents == true) {
					count++;
				}
				// WantedOnly is already false on this path because HasCarFilters requires it;
				// these resets clear the generic filters that the car group ignores.
				Condition = ItemCondition.Any;
				WantedOnly = false;
				BuyNowOnly = false;
			}
			else if (HasPropertyFilters()) {
				if (PropertyTypes.Length > 0) {
					count++;
				}
				if (Bedrooms > -1) {
					count++;
				}
				if (HasPool == true) {
					count++;
				}
				if (RegionId > -1) {
					count++;
				}
				if (LocalityIds.Length > 0) {
					count++;
				}
				if (MinPrice > 0) {
					count++;
				}
				if (MaxPrice < MaxPriceValue) {
					count++;
				}
				if (ExcludeAgents == true) {
					count++;
				}
				Condition = ItemCondition.Any;
				WantedOnly = false;
				BuyNowOnly = false;
			}
			else {
				// Either price bound alone makes this one filter.
				if (MinPrice > 0 || MaxPrice < MaxPriceValue) {
					count++;
				}
				if (Condition != ItemCondition.Any) {
					count++;
				}
				if (WantedOnly == true) {
					count++;
				}
				if (BuyNowOnly == true) {
					count++;
				}
				ExcludeAgents = false;
			}
			return count;
		}

		/// <summary>
		/// The common fields are always copied. Only the matching group's fields follow, so filters
		/// from the other groups are left out of the request.
		/// </summary>
		public SearchFilters ToSearchFilters() {
			SearchFilters sf = new SearchFilters {
				SectionId = SectionId,
				CategoryId = CategoryId,

				Seller = Seller,
				Query = Query,

				MinPrice = MinPrice,
				MaxPrice = MaxPrice,
			};
			if (HasCarFilters()) {
				sf.VehicleMake = VehicleMake;
				sf.VehicleModel = VehicleModel;
				sf.Fuel = Fuel;
				sf.Transmission = Transmission;
				sf.Doors = Doors;
				sf.ExcludeAgents = ExcludeAgents;
			}
			else if (HasPropertyFilters()) { 
				sf.PropertyTypes = PropertyTypes;
				sf.Bedrooms = Bedrooms;
				sf.HasPool = HasPool;
				sf.RegionId = RegionId;
				sf.LocalityIds = LocalityIds;
				sf.ExcludeAgents = ExcludeAgents;
			}
			else { 
				// Cast by numeric value, so ItemCondition and FilterCondition values must line up.
				sf.Condition = (FilterCondition)Condition;
				sf.WantedOnly = WantedOnly;
				sf.BuyNowOnly = BuyNowOnly;
			}
			return sf;
		}

		public SavedSearch ToSavedSearch() {
			// Section and category ids are narrowed to int. MaxPrice at the no-limit sentinel is
			// saved as 0, which FromSavedSearch turns back into MaxPriceValue, e.g. 10000000000 →
			// 0 → 10000000000.
			SavedSearch ss = new SavedSearch {
				Term = Query,
				SectionId = (int)SectionId,
				CategoryId = (int)CategoryId,
				
				MinPrice = MinPrice,
				MaxPrice = (MaxPrice == MaxPriceValue ? 0.0m : MaxPrice),
				Seller = Seller,
			};
			// Car slots: StringFilter1 holds the make and StringFilter2 the model, both
			// upper-cased; NumericFilter2 holds fuel, NumericFilter4 doors and NumericFilter6
			// transmission. Each numeric slot is a one-element array, set only when the value is
			// not -1.
			if (HasCarFilters()) {
				ss.StringFilter1 = VehicleMake.ToUpper();
				ss.StringFilter2 = VehicleModel.ToUpper();
				if (Fuel > -1) {
					ss.NumericFilter2 = new int[]{ Fuel };
				}
				if (Doors > -1) {
					ss.NumericFilter4 = new int[]{ Doors };
				}
				if (Transmission > -1) {
					ss.NumericFilter6 = new int[]{ Transmission };
				}
				ss.ExcludeAgents = ExcludeAgents;
			}
			else if (HasPropertyFilters()) {
				// Property slots: NumericFilter1 holds the types, NumericFilter2 bedrooms,
				// NumericFilter3 locality ids narrowed to int, NumericFilter5 the region and
				// NumericFilter6 the pool flag.
				if (PropertyTypes.Length > 0) {
					ss.NumericFilter1 = PropertyTypes.ToArray();
				}
				if (Bedrooms > -1) {
					ss.NumericFilter2 = new int[]{ Bedrooms };
				}
				if (LocalityIds.Length > 0) {
					ss.NumericFilter3 = LocalityIds.Select(l => (int)l).ToArray();
				}
				if (HasPool == true) {
					// Only the presence of NumericFilter6 marks a pool; FromSavedSearch ignores
					// the stored value.
					ss.NumericFilter6 = new int[]{ 2 };
				}
				if (RegionId > -1) {
					ss.NumericFilter5 = new int[]{ RegionId };
				}
				ss.ExcludeAgents = ExcludeAgents;
			}
			else {
				// Generic searches save WantedOnly and Condition as an int; BuyNowOnly is not
				// saved.
				ss.WantedOnly = WantedOnly;
				ss.Condition = (int)Condition;
			}
			return ss;
		}

		/// <summary>
		/// Branches on the saved search's own section, category and wanted flag, which matches the
		/// branch ToSavedSearch took. Any NumericFilter array read in a branch must be non-null,
		/// since its Length is read.
		/// </summary>
		public void FromSavedSearch(SavedSearch ss ) {
			Query = ss.Term;
			MinPrice = ss.MinPrice;
			MaxPrice = (ss.MaxPrice < 0.01m ? MaxPriceValue : ss.MaxPrice);
			SectionId = ss.SectionId;
			CategoryId = ss.CategoryId;
			Seller = ss.Seller;
			if ( IsCarsCategory(ss.SectionId, ss.CategoryId, ss.WantedOnly) ) { // CAR
				VehicleMake = ss.StringFilter1;
				VehicleModel = ss.StringFilter2;
				// An empty slot gives -1, the unset value, so a saved search without fuel restores
				// Fuel as -1.
				Fuel = ss.NumericFilter2.FirstOrDefault(-1);
				Transmission = ss.NumericFilter6.FirstOrDefault(-1);
				Doors = ss.NumericFilter4.FirstOrDefault(-1);
				ExcludeAgents = ss.ExcludeAgents;
			}
			else if ( IsPropertyCategory(ss.SectionId, ss.CategoryId, ss.WantedOnly) ) {	// PROPERTY
				RegionId = ss.NumericFilter5.FirstOrDefault(-1);
				// Copies into a new array, so later edits to PropertyTypes do not change the
				// SavedSearch's array.
				PropertyTypes = new int[ss.NumericFilter1.Length];
				ss.NumericFilter1.CopyTo(PropertyTypes, 0);
				Bedrooms = ( ss.NumericFilter2.Length > 0 ? ss.NumericFilter2[0] : -1);
				LocalityIds = ss.NumericFilter3.Select(l => (long)l).ToArray();
				HasPool = (ss.NumericFilter6.Length > 0 ? true : false);	// Abuse Transmission to represent a Pool
				ExcludeAgents = ss.ExcludeAgents;
			}
			else {	// EVERYTHING ELSE
				Condition = (ItemCondition)ss.Condition;
				// WantedOnly is assigned only here. In the car and property branches it keeps its
				// prior value, which is false after init.
				WantedOnly = ss.WantedOnly;
			}
		}

		public List<StringListItem> GetCategoryList( ICache cache ) {
			/*
			 * Populates a List<StringListItem> for use within the app of the categories that came up 
			 * as a result of the search
			 */
			List<StringListItem> sli = new List<StringListItem>();
			foreach (var n in this.CategoryCounts) {
				// Rows shorter than three entries are skipped, and index 0 is never read.
				if (n.Length >= 3) {
					string s = cache.GetCategoryName(n[1]);
					int count = n[2];
					// For example, the row {0, 12, 7} gives the title "Name (7)" with value 12,
					// where Name is the cache's name for category 12.
					string title = string.Format("{0} ({1})", s, count);
					sli.Add(new StringListItem(title, n[1]));
				}
			}
			return sli;
		}

		/// <summary>
		/// The car filters apply to a category priced as cars; wanted ads have none.
		/// </summary>
		static bool IsCarsCategory(long sectionId, long categoryId, bool wantedOnly) {
			return !wantedOnly && ServiceLocator.Formatter.GetPriceFor(sectionId, categoryId) == PriceFor.Cars;
		}

		/// <summary>
		/// The property filters apply to a category priced as property for sale or to let; wanted
		/// ads have none.
		/// </summary>
		static bool IsPropertyCategory(long sectionId, long categoryId, bool wantedOnly) {
			// Any PriceFor value other than Generic or Cars counts as property.
			var priceFor = ServiceLocator.Formatter.GetPriceFor(sectionId, categoryId);
			return !wantedOnly && priceFor != PriceFor.Generic && priceFor != PriceFor.Cars;
		}
	}
}
