using System;
using System.Collections.Generic;

namespace mp
{
	/// <summary>
	/// App-wide lookups: localised texts by key and the state of each app section.
	/// </summary>
	public static class MPApplication
	{
		/// <summary>
		/// The string resource that holds the text for each key.
		/// </summary>
		static readonly Dictionary<string, int> localisedStrings = new Dictionary<string, int>
		{
			{ "LabelListingLabelForOwner", Resource.String.LabelListingLabelForOwner },
			{ "LabelListingLabelForAgent", Resource.String.LabelListingLabelForAgent },
			{ "LabelListingLabelForBroker", Resource.String.LabelListingLabelForBroker },
			{ "ErrorRetrievingListings", Resource.String.ErrorRetrievingListings },
		};

		public static string GetLocalisedString(string key)
		{
			return Android.App.Application.Context.GetString(localisedStrings[key]);
		}

		/// <summary>
		/// One state object per section type, created on first use and kept for the app's life.
		/// </summary>
		public static class Sections
		{
			static readonly Dictionary<Type, object> sections = new Dictionary<Type, object>();

			public static T Section<T>() where T : new()
			{
				lock (sections)
				{
					if (!sections.TryGetValue(typeof(T), out var section))
					{
						section = new T();
						sections.Add(typeof(T), section);
					}
					return (T)section;
				}
			}
		}
	}
}
