/*
 * Shows a two-level picker built from the app's cache: the top level lists sections, and choosing
 * one moves to a level headed by that section with its categories below. Taps arrive through the
 * base list's SelectionChanged and move between levels by rebuilding the rows in init. Each tap
 * then raises CategoryChanged. The level, section, category and original section type are saved
 * alongside the base list's own state.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
	/// <summary>
	/// SectionId and CategoryId use -1 for no choice; the fragment starts with that value and puts
	/// it back in CategoryId when it goes back up.
	/// </summary>
	public class CategoryChangedEventArgs
	{
		public int SectionId;
		public int CategoryId;
		public bool MovedUpOrDown;
	}

	public partial class CategoriesFilterFragment : SelectListFragment
	{
		public event CategoryChangedEventHandler CategoryChanged;
		public delegate void CategoryChangedEventHandler(CategoriesFilterFragment sender, CategoryChangedEventArgs args);
		/// <summary>
		/// Going back up from a section is only allowed when this holds one of three section-type
		/// constants.
		/// </summary>
		string m_OriginalSectionTyype = null;
		int m_CurrSectionId;
		int m_CurrCategoryId;
		/// <summary>
		/// 0 for the sections list and 1 inside a section; only OnSelectionChanged changes it.
		/// </summary>
		int m_CurrLevel = 0;

		const string ArgumentOriginalSectionType = "origsectype";
		const string ArgumentSectionId = "sectionid";
		const string ArgumentCategoryId = "categoryid";
		const string ArgumentLevel = "level";

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SelectionChanged += OnSelectionChanged;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			init();
		}

		void SetStateBase(Bundle b)
		{
			SaveState(b);

			if (b != null)
			{
				b.PutString(ArgumentOriginalSectionType, m_OriginalSectionTyype);
				b.PutInt(ArgumentSectionId, m_CurrSectionId);
				b.PutInt(ArgumentCategoryId, m_CurrCategoryId);
				b.PutInt(ArgumentLevel, m_CurrLevel);
			}
		}

		void LoadStateBase(Bundle b)
		{
			LoadState(b);

			if (b != null)
			{
				m_OriginalSectionTyype = b.GetString(ArgumentOriginalSectionType);
				m_CurrSectionId = b.GetInt(ArgumentSectionId, -1);
				m_CurrCategoryId = b.GetInt(ArgumentCategoryId, -1);
				m_CurrLevel = b.GetInt(ArgumentLevel, 0);
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			this.SetStateBase(outState);
		}

		public override void OnViewStateRestored(Bundle savedInstanceState)
		{
			base.OnViewStateRestored(savedInstanceState);
			this.LoadStateBase(savedInstanceState);
		}

		void OnSelectionChanged(SelectListFragment sender, SelectListEventArgs e)
		{
			if (e.selected)
			{
				bool movedUpOrDown = false;
				int selIndex = e.selectedIndex;

				// Row 0 inside a section is its heading. Tapping it clears the category and
				// returns to the sections list, but only for the three section types checked
				// below. For any other type nothing changes, though the event below still fires.
				if (selIndex == 0 && m_CurrLevel > 0)
				{
					if (m_OriginalSectionTyype == ObbeRex.Resources.Constants.cSectionTypeChangeOf || m_OriginalSectionTyype == ObbeRex.Resources.Constants.cSectionTypeFeedback || m_OriginalSectionTyype == ObbeRex.Resources.Constants.cSectionTypeSuggestion)
					{
						m_CurrLevel--;
						m_CurrCategoryId = -1;
						movedUpOrDown = true;
						init();
					}
				}
				else if (m_CurrLevel == 0)
				{
					// Example: at level 0, tapping row 2 takes the section id from Items[2], moves
					// to level 1 and rebuilds the rows; the category id stays as it was.
					m_CurrLevel++;
					m_CurrSectionId = Items[selIndex].GetIntId();
					movedUpOrDown = true;
					init();
				}
				else
				{
					// Any row past 0 inside a section picks that category without rebuilding the
					// list.
					m_CurrCategoryId = Items[selIndex].GetIntId();
				}

				// Copied to a local so the null check and the call see the same handler.
				var h = CategoryChanged;
				h?.Invoke(this, new CategoryChangedEventArgs() { SectionId = m_CurrSectionId, CategoryId = m_CurrCategoryId, MovedUpOrDown = movedUpOrDown });
			}
		}

		/// <summary>
		/// Nothing is selected until a row is chosen.
		/// </summary>
		public CategoriesFilterFragment()
		{
			m_CurrSectionId = -1;
			m_CurrCategoryId = -1;
		}

		/// <summary>
		/// The rows of the current level: the sections at the top; below it the section itself
		/// (row 0, the way back up), then its categories.
		/// </summary>
		List<StringId> Items;

		/// <summary>
		/// Fills the list with the rows of the current level from the app's cache.
		/// </summary>
		void init()
		{
			var cache = ((PageLoader)ServiceLocator.Api).Cache;
			Items = new List<StringId>();
			if (m_CurrLevel == 0)
			{
				for (int i = 0; i < cache.GetSectionCount(); i++)
				{
					Items.Add(new StringId(cache.GetSectionName(cache.GetSectionIdAt(i)), cache.GetSectionIdAt(i)));
				}
			}
			else
			{
				Items.Add(new StringId(cache.GetSectionName(m_CurrSectionId), m_CurrSectionId));
				foreach (var category in cache.GetSectionCategories(m_CurrSectionId))
				{
					Items.Add(new StringId(category.Name, category.Id));
				}
			}
			// The base list takes groups of rows; every row goes in as one group keyed 0.
			UpdateData(new List<Tuple<int, List<StringId>>> { Tuple.Create(0, Items) });
		}
	}
}
