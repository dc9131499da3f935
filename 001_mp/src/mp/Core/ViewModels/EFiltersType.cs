/*
 * Two filter kinds: classifieds (0) and jobs (1).
 */
namespace mp.Core.ViewModels
{
    public enum EFiltersType
    {
        Classifieds = 0,
        Jobs = 1
    }
}
