/*
 * Compare is true only when both arrays have the same length and equal values at each index, so
 * {1,2} against {2,1} gives false and two empty arrays give true; a null a or b throws
 * NullReferenceException.
 */
namespace RalmeMex
{
    public static class Extensions
    {
        public static bool Compare(this int[] a, int[] b)
        {
            if (a.Length == b.Length)
            {
                for (int i = 0; i < a.Length; i++)
                {
                    if (a[i] != b[i])
                        return false;
                }
                return true;
            }
            return false;
        }
    }
}
