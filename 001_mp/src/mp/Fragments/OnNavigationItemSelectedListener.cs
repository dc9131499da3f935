using System;
using System.Threading.Tasks;
using Google.Android.Material.Navigation;
using AndroidX.DrawerLayout.Widget;

namespace mp.Fragments
{

	public partial class OnNavigationItemSelectedListener : Java.Lang.Object, NavigationView.IOnNavigationItemSelectedListener
	{
		DrawerLayout _drawerLayout;

		private async Task RunSyncAsync()
		{
			await SyncTaskProvider.RunSync(_activity);
		}

		private sealed partial class SyncCompletionHandler
		{
			public SyncCompletionHandler()
			{
			}

			/// <summary>
			/// Completion is reported for Target whatever state the finished task ended in.
			/// </summary>
			internal void OnSyncCompleted(Task task)
			{
				TaskCompletionHandler.Complete(Target);
			}
		}
	}
}
