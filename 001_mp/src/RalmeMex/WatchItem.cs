/*
 * Identifies a watched item by section and item ID; the only constructor takes both, so there is
 * no parameterless form.
 */
namespace RalmeMex
{
    public class WatchItem
    {
        public long SectionId { get; set; }
        public long ItemId { get; set; }
        public WatchItem(long sectionId, long itemId)
        {
            SectionId = sectionId;
            ItemId = itemId;
        }
    }
}
