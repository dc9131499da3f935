using System.Linq;
using Android.Content;
using AndroidX.Fragment.App;

namespace mp.Fragments
{
    /// <summary>
    /// Housekeeping of the fragments a manager holds.
    /// </summary>
    public static class FragmentHelper
    {
        /// <summary>
        /// Where a container holds more than one fragment of the same type (a screen added again
        /// while its restored copy was still there), every copy but the newest is detached.
        /// Nothing happens for an unusable context, a missing manager or one whose state is saved.
        /// </summary>
        public static void DetachDuplicateFragmentsOfType(Context context, FragmentManager fm)
        {
            if (!context.IsSafe() || fm == null || fm.IsStateSaved)
            {
                return;
            }

            var older = fm.Fragments
                .GroupBy(f => new { Type = f.GetType(), f.Id })
                .SelectMany(g => g.Take(g.Count() - 1))
                .ToList();
            if (older.Count == 0)
            {
                return;
            }

            FragmentTransaction transaction = fm.BeginTransaction();
            foreach (var fragment in older)
            {
                transaction.Detach(fragment);
            }
            transaction.Commit();
        }
    }
}
