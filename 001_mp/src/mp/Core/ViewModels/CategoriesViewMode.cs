/*
 * Category listing modes: all, recent or popular, numbered 0 to 2.
 */
namespace mp.Core.ViewModels
{
    public enum CategoriesViewMode
    {
        All = 0,
        Recent = 1,
        Popular = 2
    }
}
