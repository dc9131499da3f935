/*
 * Loads what a checkout screen shows for one item in two steps: first the item's detail, whose
 * first image, title, price and first-item postage fill the display fields and the total, then the
 * checkout details fetched with the caller's auth token. ItemID must be set before Load is called,
 * since the detail request uses it. Both requests share the handler and cancellation token. Either
 * failing step throws ApiException, so a failure in the first step means the second request is
 * never sent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using RalmeMex;

namespace mp.Core.ViewModels
{
	public class CheckoutViewModel
	{
		long item_id, order_id;
		string item_name, item_image;
		double price, delivery, total;
        CheckoutDetails details;
		public CheckoutViewModel()
		{
			ItemID = 0;
			OrderID = 0;
			ItemName = "";
			ItemImage = "";
			Price = 0;
			Delivery = 0;
			Total = 0;
			Details = new CheckoutDetails();
		}

		public async Task Load(string authtoken, ApiOptions handler, CancellationToken token)
		{
			{ 
				var response = await ServiceLocator.Store.FetchPage(null, 0, handler, token).GetItemDetail(ItemID, 0);
				if(response.Item1 != System.Net.HttpStatusCode.OK || response.Item2 == null)
                    throw new ApiException(response.Item1, "", false);
				ItemDetail journey = response.Item2;
				ItemImage = (journey.ImageUrls != null && journey.ImageUrls.Length > 0) ? journey.ImageUrls[0] : "";
				ItemName = journey.Title;
                Price = journey.Price;
                Delivery = journey.PostageCostFirstItem;
                // Total is the sum of the two values just loaded, for example a price of 10.0 and
                // postage of 2.5 give 12.5; it is not recomputed if Price or Delivery is set
                // later.
                Total = Price + Delivery;
			}

			{
				var task = ServiceLocator.Store.FetchByCode(authtoken, 0, handler, token);
				var response = await task.GetCheckoutDetails();
				// Only the first entry of the returned list is kept, and an empty list is treated
				// the same as a failed request.
				if(response.Item1 == System.Net.HttpStatusCode.OK && response.Item2 != null && response.Item2.Count > 0)
					Details = response.Item2[0];
				else throw new ApiException(response.Item1, Application.Context.GetString(Resource.String.error_getting_order_details), true);
			}
		}

		public long ItemID {
			get{ return item_id; }
			set{ item_id = value; }
		}
		public long OrderID {
			get{ return order_id; }
			set{ order_id = value; }
		}
		public string ItemName {
			get{ return item_name; }
			set{ item_name = value; }
		}
		public string ItemImage {
			get{ return item_image; }
			set{ item_image = value; }
		}
        public double Price
        {
			get{ return price; }
			set{ price = value; }
		}
        public double Delivery
        {
			get{ return delivery; }
			set{ delivery = value; }
		}
        public double Total
        {
			get{ return total; }
			set{ total = value; }
		}
        public CheckoutDetails Details
        {
			get{ return details; }
			set{ details = value; }
		}
	}
}
