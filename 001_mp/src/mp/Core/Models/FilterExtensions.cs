/*
 * Extension that returns an int array's first element, or the given default when the array is
 * empty; PageFilters.FromSavedSearch uses it to read saved numeric slots.
 */
namespace mp.Core.Models {
	public static class FilterExtensions {
		public static int FirstOrDefault(this int[] vals, int deflt) {
			if (vals.Length == 0) {
				return deflt;
			}
			return vals[0];
		}

	}
}
