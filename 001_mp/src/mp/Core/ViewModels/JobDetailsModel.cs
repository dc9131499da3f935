/*
 * Holds one job's details together with flags about the viewer: whether they can apply, have
 * already applied or are logged in, and whether the job has expired. Every value is a plain
 * settable field with no cross-checks, so the flags can disagree with each other.
 */
using System;
using RalmeMex;

namespace mp.Core.ViewModels
{
	public class JobDetailsModel
	{
		#region Properties

		//----

		long itemid;
		public long ItemID
		{ get { return itemid; } set { itemid = value; } }

		//----

		bool canapply;
		public bool CanApply
		{ get { return canapply; } set { canapply = value; } }

		//----

		bool expired;
		public bool Expired
		{ get { return expired; } set { expired = value; } }

		//----

		bool alreadyapplied;
		public bool AlreadyApplied
		{ get { return alreadyapplied; } set { alreadyapplied = value; } }

		//----

		bool loggedin;
		public bool LoggedIn
		{ get { return loggedin; } set { loggedin = value; } }

		//----

		DateTime? dateapplied;
		/// <summary>
		/// Nullable, so null can stand for no application date; nothing here ties it to
		/// AlreadyApplied.
		/// </summary>
		public DateTime? DateApplied
		{ get { return dateapplied; } set { dateapplied = value; } }

		JobDetail job;
		public JobDetail Job
		{ get { return job; } set { job = value; } }

		//----

		#endregion
	}
}
