using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using System.Collections.Generic;

namespace mp.Adapters
{
	/// <summary>
	/// The new ViewPager 2 can take advantage of smarter behaviour from Adaptors both upstream to Fragments 
	/// and downstream in terms of who needs to know about the data it is holding.
	/// 
	/// Whilst this small helper backs-up it delivers on a number of new features.
	/// 
	///		A.) Smart Instantiations
	///		
	///		   The method invoked to create fragments such as CreateFragment (and InstantiateItem in ViewPager 1) 
	///		   preferred to guarantee there are not new instantiations of items (creating new fragments) when 
	///		   fragments already exist, such as when attached to navigation.
	///		   
	///		B.) Fragments Availability
	///		
	///		   Provides basic referencing downstream for other components to quick resolve fragments without 
	///		   having to themselves implement the fragment factory.
	/// </summary>
	public abstract class SmartFragmentStateAdapter : FragmentStateAdapter
	{
		// Dictionary to keep track of registered fragments in memory
		Dictionary<int, Fragment> _registeredFragments;

		public SmartFragmentStateAdapter(Fragment parent) : base(parent) {
			_registeredFragments = new Dictionary<int, Fragment>();
		}

		/// <summary>
		/// A fragment already built for a position and still added is returned again instead of building a new one.
		/// </summary>
		public override Fragment CreateFragment(int position)
		{
			// Override to dynamically create fragments but first check if already instantiated
			Fragment fragment = GetFragment(position);
			if (null == fragment || !fragment.IsAdded)
			{
				fragment = InstantiateItem(position);	   // <- this performs the actual factory work
				// The indexer replaces any entry left by a fragment that is no longer added.
				// Entries are replaced, never removed.
				_registeredFragments[position] = fragment;
			}

			return fragment;
		}

		public abstract Fragment InstantiateItem(int position);

		// Facilitate referencing of a fragment from its position
		public Fragment GetFragment(int position) {

			if (_registeredFragments.ContainsKey(position))
				return _registeredFragments[position];

			return null;
		}
	}
}
