namespace mp.Activities
{
	/// <summary>
	/// An activity whose screen waits on network work; it locks its interface while the work runs
	/// (BaseActivity.InitializeNetFragment and LockInterfaceAsync).
	/// </summary>
	public interface INetActivity
	{
	}
}
