using System;

namespace mp.Activities
{
	/// <summary>
	/// Options BaseActivity reads from the activity class. HidesDrawer keeps the drawers of the
	/// activity's layout closed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityFlagsAttribute : Attribute
	{
		public bool HidesDrawer = false;
	}
}
