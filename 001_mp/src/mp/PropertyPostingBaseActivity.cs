using mp.Activities;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// Base of the property posting screens: it keeps the seller type chosen for the steps after
	/// it, and each screen says which screen comes next.
	/// </summary>
	public abstract class PropertyPostingBaseActivity : BaseActivity
	{
		public EPropertySellerType m_PropertySellerType;

		public abstract void GoToNextActivity();
	}
}
