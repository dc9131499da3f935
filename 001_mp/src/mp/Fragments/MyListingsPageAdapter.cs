using mp.Adapters;
using mp.Core.ViewModels;

using Fragment = AndroidX.Fragment.App.Fragment;

namespace mp.Fragments
{
	/// <summary>
	/// The pages of the seller's listings, one for each of the screen's page ids, as the screen's
	/// child fragments.
	/// </summary>
	public class MyListingsPageAdapter : SmartFragmentStateAdapter
	{
		readonly MyListingsViewModel m_Model;

		public MyListingsPageAdapter(MyListingsFragment parent, MyListingsViewModel model) : base(parent)
		{
			m_Model = model;
		}

		public override int ItemCount => m_Model.PageIds.Count;

		public override Fragment InstantiateItem(int position)
		{
			return MyListingsPageFragment.NewInstance(m_Model.PageIds[position], m_Model);
		}
	}
}
