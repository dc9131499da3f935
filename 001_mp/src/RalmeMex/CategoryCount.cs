/*
 * Pairs a section and a category, identified by id and name, with a count.
 */
namespace RalmeMex
{
    public class CategoryCount
    {
        long _sectionId, _categoryId;
        string _category;
        int _count;

        public long SectionId { get => _sectionId; set => _sectionId = value; }
        public long CategoryId { get => _categoryId; set => _categoryId = value; }
        public string Category { get => _category; set => _category = value; }
        public int Count { get => _count; set => _count = value; }
    }
}
