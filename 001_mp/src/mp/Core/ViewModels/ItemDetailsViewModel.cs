/*
 * Holds the state of an item details screen: the loaded ItemDetail, seller info, watch and rights
 * flags, photo position, related items, and a title and image that can be shown before the load
 * finishes. LoadItem fetches the detail for an id and replaces ItemDetails only on success.
 * HasTelephone then reads that detail to decide whether any phone number exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalmeMex;
using Newtonsoft.Json;

namespace mp.Core.ViewModels
{
    public class ItemDetailsViewModel
    {
        long item_id;
        ItemDetail item_details;
        ListingUserInfo user_info;
        bool is_watching;
        Rights user_rights;
        long existing_thread_id;
        int photo_index;
        List<ListItemModel> related_items;
        string pretitle, preimage;
        bool manually_invoked_gallery;
        bool preloaded;
        bool preloaded_state;

        public ItemDetailsViewModel()
        {
            // ItemDetails starts as an empty ItemDetail rather than null so that HasTelephone can
            // read its members before LoadItem has run, while UserInfo, UserRights and
            // RelatedItems are left unset.
            ItemDetails = new ItemDetail();
            ExistingThreadID = -1;
            PhotoIndex = 0;
            ManuallyInvokedGallery = false;
            PreLoaded = false;
            PreLoadedState = false;
            PreTitle = "";
            PreImageUrl = "";
        }

        public async Task LoadItem(long itemid, ApiOptions handler, CancellationToken token)
        {
			{ 
				// ItemID is stored before the request, so it holds the requested id even when the
				// request fails and throws.
				ItemID = itemid;
				var response = await ServiceLocator.Store.FetchPage(null, 0, handler, token).GetItemDetail(itemid, 6);

				// On a non-OK status or a null body the previous ItemDetails is kept and an
				// ApiException with an empty message is thrown.
				if(response.Item1 == System.Net.HttpStatusCode.OK && response.Item2 != null)
				{
					ItemDetails = response.Item2;
				}
				else
					throw new ApiException(response.Item1, "", false);
            }
        }

		public bool HasTelephone()
		{
			// Contacts are checked first: any contact for which ContactFormatter.GetPhone returns
			// a non-empty string is enough for true.
			if (ItemDetails.Contacts != null) {
				var phonesOnly = ItemDetails.Contacts.Where (x => ContactFormatter.GetPhone (x).Length > 0).ToList ();
				if (phonesOnly.Count > 0)
					return true;
			}
			// Otherwise a non-empty Telephones array, or failing that a non-empty Telephone
			// string, gives true; for example no contacts, a null Telephones and a Telephone of
			// "555" returns true.
			if ((ItemDetails.Telephones != null && ItemDetails.Telephones.Length > 0) || ItemDetails.Telephone.Length > 0)
				return true;

			return false;
		}

        public long ItemID
        {
            get { return item_id; }
            set { item_id = value; }
        }

        public RalmeMex.ItemDetail ItemDetails
        {
            get { return item_details; }
            set { item_details = value; }
        }

        public RalmeMex.ListingUserInfo UserInfo
        {
            get { return user_info; }
            set { user_info = value; }
        }

        public bool IsWatching
        {
            get { return is_watching; }
            set { is_watching = value; }
        }

        public RalmeMex.Rights UserRights
        {
            get { return user_rights; }
            set { user_rights = value; }
        }

        public long ExistingThreadID
        {
            get { return existing_thread_id; }
            set { existing_thread_id = value; }
        }
        public int PhotoIndex
        {
            get { return photo_index; }
            set { photo_index = value; }
        }

        public List<ListItemModel> RelatedItems
        {
            get { return related_items; }
            set { related_items = value; }
        }

        public bool ManuallyInvokedGallery
        {
            get { return manually_invoked_gallery; }
            set { manually_invoked_gallery = value; }
        }

        public bool PreLoaded
        {
            get { return preloaded; }
            set { preloaded = value; }
        }

        public string PreTitle
        {
            get { return pretitle; }
            set { pretitle = value; }
        }

        public string PreImageUrl
        {
            get { return preimage; }
            set { preimage = value; }
        }

        public bool PreLoadedState
        {
            get { return preloaded_state; }
            set { preloaded_state = value; }
        }

    }
}
