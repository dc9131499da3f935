/*
 * Looks only at the fragment's child dialog fragments that are showing as dialogs.
 * IsShowingAsModal reports whether there is any, and HideModalFragment dismisses each one.
 */
using System.Linq;
using AndroidX.Fragment.App;

namespace mp.Fragments
{
	/// <summary>
	/// The dialog a fragment shows over itself.
	/// </summary>
	public static class ActiveFragment
	{
		public static bool IsShowingAsModal(Fragment fragment)
		{
			return fragment.ChildFragmentManager.Fragments.OfType<DialogFragment>().Any(d => d.ShowsDialog);
		}

		public static void HideModalFragment(Fragment fragment)
		{
			foreach (var dialog in fragment.ChildFragmentManager.Fragments.OfType<DialogFragment>().Where(d => d.ShowsDialog))
			{
				dialog.Dismiss();
			}
		}
	}
}
