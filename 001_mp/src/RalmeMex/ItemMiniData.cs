/*
 * Holds a short summary of one item: name, description, price text, photo links, a details link
 * and the seller, each as a plain get/set property over a private field. The constructor sets
 * every string to empty and the flags to found, bordered and not deleted. An instance that nobody
 * fills in therefore describes a present item with blank text, not a missing one.
 */
using System.Xml.Serialization;

namespace RalmeMex {

    public class ItemMiniData {
        private long uniqueIDField;
        private string nameField;
        private string descField;
        private string priceField;
        private bool isPriceSpecifiedField;
        private string photoUrlField;
        private string fullPhotoUrlField;
        private bool borderField;
        private bool itemFoundField;
        private bool itemDeletedField;
        private string detailsUrlField;
        private string sellerField;
        private long sellerIDField;

        public long UniqueID {
            get { return uniqueIDField; }
            set { uniqueIDField = value; }
        }

        public string Name {
            get { return nameField; }
            set { nameField = value; }
        }

        public string Desc {
            get { return descField; }
            set { descField = value; }
        }

        /// <summary>
        /// The price is stored as text, so its format depends on whoever sets it. IsPriceSpecified
        /// is a separate flag that the constructor does not set, so it stays false even though
        /// Price starts as an empty string.
        /// </summary>
        public string Price {
            get { return priceField; }
            set { priceField = value; }
        }

        public bool IsPriceSpecified {
            get { return isPriceSpecifiedField; }
            set { isPriceSpecifiedField = value; }
        }

        public string PhotoUrl {
            get { return photoUrlField; }
            set { photoUrlField = value; }
        }

        public string FullPhotoUrl {
            get { return fullPhotoUrlField; }
            set { fullPhotoUrlField = value; }
        }

        public bool Border {
            get { return borderField; }
            set { borderField = value; }
        }

        public bool ItemFound {
            get { return itemFoundField; }
            set { itemFoundField = value; }
        }

        public bool ItemDeleted {
            get { return itemDeletedField; }
            set { itemDeletedField = value; }
        }

        public string DetailsUrl {
            get { return detailsUrlField; }
            set { detailsUrlField = value; }
        }

        public string Seller {
            get { return sellerField; }
            set { sellerField = value; }
        }

        /// <summary>
        /// SellerID is set to 0 in the constructor, which is already the long default. UniqueID is
        /// never set there and also reads 0.
        /// </summary>
        public long SellerID {
            get { return sellerIDField; }
            set { sellerIDField = value; }
        }

        /// <summary>
        /// Border and ItemFound start as true, so a caller that means a missing or borderless item
        /// must set them to false itself.
        /// </summary>
        public ItemMiniData() {
            Border = true;
            ItemFound = true;
            ItemDeleted = false;
            Seller = "";
            SellerID = 0;
            PhotoUrl = "";
            FullPhotoUrl = "";
            Name = "";
            Desc = "";
            Price = "";
            DetailsUrl = "";
        }
    }
}
