/*
 * Describes a category within a section, with its parent, menu visibility, item count, deprecation
 * and listing price settings. Its copy constructor clones it field by field.
 */
namespace RalmeMex
{
    public class Category
    {
        long _sectionId, id, _parentId;
        string _parentcategory, _name;
        /// <summary>
        /// These flags and the price start at false and 0 explicitly, while the ids, strings and
        /// count take the language defaults of 0 or null.
        /// </summary>
        bool hideFromMenu = false;
        int _itemCount;
        bool _deprecated = false;
        bool _allowdetailedlisting = false;
        float _listingPrice = 0;
        bool _specificlistingprice = false;

        public long SectionId { get => _sectionId; set => _sectionId = value; }
        public long Id { get => id; set => id = value; }
        public long ParentId { get => _parentId; set => _parentId = value; }
        public string ParentCategory { get => _parentcategory; set => _parentcategory = value; }
        public string Name { get => _name; set => _name = value; }
        public bool HideFromMenu { get => hideFromMenu; set => hideFromMenu = value; }
        public int ItemCount { get => _itemCount; set => _itemCount = value; }
        public bool Deprecated { get => _deprecated; set => _deprecated = value; }
        public bool AllowDetailedListing { get => _allowdetailedlisting; set => _allowdetailedlisting = value; }

        public float ListingPrice { get => _listingPrice; set => _listingPrice = value; }
        public bool SpecificListingPrice { get => _specificlistingprice; set => _specificlistingprice = value; }

        public Category()
        {
        }

        /// <summary>
        /// Copies all eleven properties one by one. The strings are shared, but since they are
        /// immutable the copy is independent. A property added later must also be copied here, and
        /// a null c throws NullReferenceException.
        /// </summary>
        public Category(Category c)
        {
            SectionId = c.SectionId;
            Id = c.Id;
            ParentId = c.ParentId;
            ParentCategory = c.ParentCategory;
            Name = c.Name;
            HideFromMenu = c.HideFromMenu;
            ItemCount = c.ItemCount;
            Deprecated = c.Deprecated;
            AllowDetailedListing = c.AllowDetailedListing;
            ListingPrice = c.ListingPrice;
            SpecificListingPrice = c.SpecificListingPrice;
        }
    }
}
