/*
 * A class-level attribute with one flag, HasDefaultMenu, false unless set.
 */
using System;


namespace mp.Fragments
{
    [AttributeUsageAttribute(AttributeTargets.Class)]
	public class FragmentOptionsAttribute : Attribute
	{
        public bool HasDefaultMenu = false;
    }
}
