/*
 * Turns one ListItem from a search response into a display row. It copies text and image URLs,
 * formats the price, picks the row layout, parses the paid-up, expiry and added dates, builds up
 * to three spec icons for property or vehicle items, and sets a localised seller label for section
 * 3. GetItemId, GetViewType and GetImageUrl expose the ID, the layout as an int and the thumbnail
 * for IListItem.
 */
using System;
using System.Collections.Generic;
using RalmeMex;
using SubCategoryCount = System.Collections.Generic.KeyValuePair<long, int>;

namespace mp.Core.ViewModels
{
	public class ListItemModel : IListItem
	{
		#region Properties

		public long PKID;
		public string Title;
		public string Desc;
		public string Image;
		public string FullImage;
		public string Price;
		public string PriceSuffix;

		public string UserRef;

		/// <summary>
		/// GetViewType returns these as ints in declared order, Horizontal 0 through Carousel 4, so
		/// reordering changes the values callers receive.
		/// </summary>
		public enum ListingViewType
		{
			Horizontal,
			Square,
			HorizontalFeatured,
			CarouselFeatured,
			Carousel,
		}
		public ListingViewType ViewType;

		//----

		public bool IsWatched;

		public bool IsWanted;
		public bool IsBuyNow;

		public string DateAdded;

		public List<IconLabel> Specs;

		public DateTime? PaidUpToUTC;

		public DateTime? ExpiryUTC;

		public bool FreeTier;

		public EDMPaidListingType PaidListingType;

		public bool AwaitingOwnerApproval;
		public string ImageLabel;

		#endregion

		//----
		public long GetItemId()
		{
			return PKID;
		}

		//--------------------------------

		public int GetViewType()
		{
			return (int)ViewType;
		}

		//--------------------------------

		public string GetImageUrl()
		{
			return Image;
		}

		//--------------------------------

		public ListItemModel()
		{
			ImageLabel = "";
		}

		public ListItemModel(ListItem li)
		{
			PKID = li.PKID;

			Title = li.Title;
			Desc = li.Description;

			Image = li.ImageUrl;
			FullImage = li.FullImageUrl;

			Price = ServiceLocator.Formatter.FormatPriceValue(li.Price);

			PriceSuffix = li.PriceSuffix;

			UserRef = "";

			// Highlighted items start as HorizontalFeatured; ListingsViewModel also forces this
			// layout on the featured rows it inserts.
			ViewType = (li.IsHighlighted ? ListingViewType.HorizontalFeatured : ListingViewType.Horizontal);

			IsWatched = li.IsWatched;

			IsWanted = li.IsWanted;
			IsBuyNow = li.IsBuyNow;

			// Missing or unparseable paid-up and expiry strings leave these null rather than
			// holding a default date.
			PaidUpToUTC = null;
			DateTime paidUp;
			if (DateTime.TryParse(li.PaidUpToUTC, out paidUp)) {
				PaidUpToUTC = paidUp;
			}

			ExpiryUTC = null;
			DateTime expiry;
			if (DateTime.TryParse(li.ExpiryTimeUTC, out expiry)) {
				ExpiryUTC = expiry;
			}

			FreeTier = li.FreeTier;

			PaidListingType = li.PaidListingType;

			AwaitingOwnerApproval = li.AwaitingOwnerApproval;

			// Only dates under 63 days old are kept, formatted yyyy-MM-dd. An unparseable date
			// gives an empty string, while a parseable older one leaves DateAdded null.
			DateTime dtTime;
			if (DateTime.TryParse(li.DateAddedUTC, out dtTime)) {
				if ((DateTime.UtcNow - dtTime).TotalDays < 63d) {
					DateAdded = dtTime.ToString("yyyy-MM-dd");
				}
			} else {
				DateAdded = "";
			}

			Specs = new List<IconLabel>();
			// Property specs are added in the order bedrooms, type, locality, read from Text slots
			// 1, 0 and 2. Bedrooms show only when Values[1] converts to more than zero, so a value
			// of 0 hides the bed icon even when its text is present.
			if (li.ExtraParamsType == EExtraParamsType.Property && li.N_Params != null && li.N_Params.Text.Length >= 3) {
				if (!String.IsNullOrEmpty(li.N_Params.Text[1])) {
					var bedroomCnt = Convert.ToInt32(li.N_Params.Values[1]);
					if (bedroomCnt > 0) {
						Specs.Add(new IconLabel(ItemSpecIcon.Property_Beds, li.N_Params.Text[1]));
					}
				}
				if (!String.IsNullOrEmpty(li.N_Params.Text[0])) {
					Specs.Add(new IconLabel(ItemSpecIcon.Property_Type, li.N_Params.Text[0]));
				}
				if (!String.IsNullOrEmpty(li.N_Params.Text[2])) {
					Specs.Add(new IconLabel(ItemSpecIcon.Locality, li.N_Params.Text[2]));
				}
			} else if (li.ExtraParamsType == EExtraParamsType.Vehicle && li.N_Params != null && li.N_Params.Values.Length >= 7) {
				if (!String.IsNullOrEmpty(li.N_Params.Text[3])) {
					Specs.Add(new IconLabel(ItemSpecIcon.Car_Doors, li.N_Params.Text[3]));
				}
				if (Convert.ToInt32(li.N_Params.Values[6]) > 0) {
					Specs.Add(new IconLabel(ItemSpecIcon.Car_Imported, li.N_Params.Text[6]));
				}
				if (!String.IsNullOrEmpty(li.N_Params.Text[5])) {
					Specs.Add(new IconLabel(ItemSpecIcon.Car_Transmission, li.N_Params.Text[5]));
				}
			}

			ImageLabel = "";
			// The seller type label is only applied to section 3 (property); all others keep an empty
			// label.
			if (li.SectionId == 3) {
				switch (li.PropertySellerType) {
					case EPropertySellerType.Owner:
					case EPropertySellerType.Developer:
						ImageLabel = MPApplication.GetLocalisedString("LabelListingLabelForOwner");
						break;
					case EPropertySellerType.Agent:
					case EPropertySellerType.MainAgencyAC:
						ImageLabel = MPApplication.GetLocalisedString("LabelListingLabelForAgent");
						break;
					case EPropertySellerType.Broker:
						ImageLabel = MPApplication.GetLocalisedString("LabelListingLabelForBroker");
						break;
					default:
						ImageLabel = "";
						break;
				}
			}
		}
	}
}
