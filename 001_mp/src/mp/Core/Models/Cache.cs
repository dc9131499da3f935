/*
 * Holds the app's reference data: sections, categories, regions and localities, vehicle, property
 * and job option lists, and filter prices. Init clears every collection, runs GetSection,
 * GetCategory and GetCommon in parallel against the API client, adds three fixed "added to site"
 * choices and marks the cache ready. A lock plus a ManualResetEvent make concurrent Init callers
 * wait on a load already running. Most getters hand out new lists or newly constructed objects
 * built from the stored ones. Job category counts are fetched on their own and at most once per
 * five-minute window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json;
using RalmeMex;

namespace mp.Core.Models {
	/// <summary>
	/// Each Int64 list keeps ids in the order the server sent them, for index-based access. The
	/// matching map gives lookup by id, so every id in a list is also a key in its map.
	/// </summary>
	public class Cache : ICache {

		/// <summary>
		/// Starts signaled so that a caller waiting before any load has begun does not block.
		/// </summary>
		ManualResetEvent handle = new ManualResetEvent(true);

		public Dictionary<Int64, Section> m_SectionMap { get; set; }
		public Dictionary<Int64, Category> m_CategoryMap { get; set; }
		public Dictionary<Int64, Locality> m_LocalityMap { get; set; }
		public Dictionary<Int64, Region> m_RegionMap { get; set; }
		/// <summary>
		/// Maps a section id to its category ids in arrival order. A section with no categories has
		/// no entry.
		/// </summary>
		public Dictionary<Int64, List<Int64>> m_SectionToCategoriesMap { get; set; }
		public List<Int64> m_SectionList { get; set; }
		public List<Int64> m_CategoryList { get; set; }
		public List<Int64> m_LocalityList { get; set; }
		public List<Int64> m_RegionList { get; set; }
		/// <summary>
		/// Every region gets an entry, even one with no localities. A locality whose region was not
		/// listed also creates an entry.
		/// </summary>
		public Dictionary<Int64, List<Int64>> m_RegionToLocalityMap { get; set; }

		public Dictionary<string, List<string>> m_CarModels { get; set; }
		public List<string> m_CarMakes { get; set; }
		public List<StringId> m_PropertyTypes { get; set; }
		public List<StringId> m_PropertyBedrooms { get; set; }
		public List<StringId> m_PropertyGarden { get; set; }
		public List<StringId> m_PropertyFinish { get; set; }
		public List<StringId> m_PropertyPool { get; set; }
		public List<StringId> m_Fuel { get; set; }
		public List<StringId> m_Transmission { get; set; }
		public List<StringId> m_Doors { get; set; }
		public Dictionary<PriceFor, List<long>> m_FilterPrices { get; set; }
		public List<StringId> m_Imported { get; set; }
		public List<StringId> m_CandidateStatus { get; set; }
		public List<StringId> m_Education { get; set; }
		public List<StringId> m_JobTypes { get; set; }
		public List<StringId> m_AddedToSite { get; set; }


		/// <summary>
		/// Holds the options passed to Init so the parameterless fetch methods started by Task.Run
		/// can pass them to the client.
		/// </summary>
		ApiOptions m_GetSearchTask = null;

		IApiClient m_ClientFactory;

		/// <summary>
		/// True while a load is running between the lock and the finally block.
		/// </summary>
		bool m_RefreshDue = false;
		bool m_Inited = false;

		const int URLRefreshMinutes = 5;

		/// <summary>
		/// Starts far in the past so that the first count request always passes the RefreshDue
		/// check.
		/// </summary>
		DateTime URLRefreshTime = new DateTime(2000, 1, 1);

		public Cache(IApiClient clientFactory)
		{
			this.m_ClientFactory = clientFactory;
			m_GetSearchTask = null;
			m_SectionMap = new Dictionary<Int64, Section>();
			m_CategoryMap = new Dictionary<Int64, Category>();
			m_LocalityMap = new Dictionary<Int64, Locality>();
			m_RegionMap = new Dictionary<Int64, Region>();
			m_SectionToCategoriesMap = new Dictionary<Int64, List<Int64>>();
			m_SectionList = new List<Int64>();
			m_CategoryList = new List<Int64>();
			m_LocalityList = new List<Int64>();
			m_RegionList = new List<Int64>();
			m_RegionToLocalityMap = new Dictionary<Int64, List<Int64>>();
			m_CarModels = new Dictionary<string, List<string>>();
			m_CarMakes = new List<string>();
			m_PropertyTypes = new List<StringId>();
			m_PropertyBedrooms = new List<StringId>();
			m_PropertyFinish = new List<StringId>();
			m_PropertyGarden = new List<StringId>();
			m_PropertyPool = new List<StringId>();
			m_Fuel = new List<StringId>();
			m_Transmission = new List<StringId>();
			m_Doors = new List<StringId>();
			m_FilterPrices = new Dictionary<PriceFor, List<long>>();
			m_Imported = new List<StringId>();
			m_CandidateStatus = new List<StringId>();
			m_Education = new List<StringId>();
			m_JobTypes = new List<StringId>();
			m_AddedToSite = new List<StringId>();
			m_CategoryCount = new List<CategoryCount>();
		}


		public bool IsInited() { return m_Inited; }

		/// <summary>
		/// JSON.NET writes only public members by default. The client, the ready flag and the
		/// category counts are therefore not written, and a restored cache reports IsInited as
		/// false.
		/// </summary>
		public string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}

		public static Cache Deserialize(string s, IApiClient clientFactory)
		{
			Cache cache = JsonConvert.DeserializeObject<Cache>(s);
			// The client is a private field that never reaches the JSON, so it must be reattached
			// before Init or the count fetch can use it.
			cache.m_ClientFactory = clientFactory;
			return cache;
		}


		public async Task<bool> Init(ApiOptions cacellationToken)
		{
			lock (handle)
			{
				// A completed load is reused: Init returns at once without fetching again.
				if (m_Inited)
				{
					return true;
				}

				// A second caller blocks until the running load's finally sets the handle. It
				// returns if that load succeeded, and otherwise falls through to start its own
				// load.
				if (m_RefreshDue)
				{
					handle.WaitOne();
					if (m_Inited)
					{
						return true;
					}
				}

				// Claimed and reset inside the lock so a second caller sees the load in progress,
				// and waits for it, before this one leaves the lock.
				m_RefreshDue = true;
				handle.Reset(); //Non Signaled
			}

			try
			{
				m_GetSearchTask = cacellationToken;

				// Every collection is emptied before refilling. Without this, a retry after a
				// failed load would hit duplicate keys on Dictionary.Add.
				m_SectionMap.Clear();
				m_CategoryMap.Clear();
				m_LocalityMap.Clear();
				m_RegionMap.Clear();
				m_SectionToCategoriesMap.Clear();
				m_SectionList.Clear();
				m_CategoryList.Clear();
				m_LocalityList.Clear();
				m_RegionList.Clear();
				m_RegionToLocalityMap.Clear();
				m_CarMakes.Clear();
				m_CarModels.Clear();
				m_PropertyTypes.Clear();
				m_PropertyBedrooms.Clear();
				m_PropertyFinish.Clear();
				m_PropertyGarden.Clear();
				m_PropertyPool.Clear();
				m_Fuel.Clear();
				m_Transmission.Clear();
				m_Doors.Clear();
				m_FilterPrices.Clear();
				m_Imported.Clear();
				m_CandidateStatus.Clear();
				m_Education.Clear();
				m_JobTypes.Clear();
				m_AddedToSite.Clear();
				m_CategoryCount.Clear();

				// The three tasks write disjoint sets of collections. That is what lets them fill
				// non-thread-safe Dictionary and List instances at the same time.
				var taskList = new List<Task>() {
					Task.Run(GetSection),
					Task.Run(GetCategory),
					Task.Run(GetCommon)

				};

				// If any fetch faulted, the continuation rethrows the AggregateException and
				// m_Inited stays false. The finally block still clears the busy flag and signals
				// waiters.
				await Task.WhenAll(taskList)
				.ContinueWith((task) =>
				{
					if (task.Exception == null)
					{
						// Each choice pairs a localized label with a day count: 3, 7 or 14.
						m_AddedToSite = new List<StringId>();
						m_AddedToSite.Add(new StringId(Android.App.Application.Context.GetString(Resource.String.LESS_THAN_3_DAYS), 3));
						m_AddedToSite.Add(new StringId(Android.App.Application.Context.GetString(Resource.String.LESS_THAN_7_DAYS), 7));
						m_AddedToSite.Add(new StringId(Android.App.Application.Context.GetString(Resource.String.LESS_THAN_14_DAYS), 14));

						m_Inited = true;
					}
					else
					{
						throw task.Exception;
					}
				});
			}
			finally
			{
				m_RefreshDue = false;
				handle.Set();// set signaled
			}

			return true;
		}

		private async Task GetSection()
		{
			// A non-OK status aborts the whole Init through HttpStatusException. A section id that
			// repeats makes Dictionary.Add throw, which also faults Init.
			var request = m_ClientFactory.FetchSummary(1, m_GetSearchTask, CancellationToken.None).GetSections();
			var response = await request;
			if (response.Item1 == HttpStatusCode.OK)
			{
				response.Item2.ForEach((section) =>
				{
					{ m_SectionMap.Add(section.Id, section); }
					{ m_SectionList.Add(section.Id); }
				});
			}
			else
			{
				throw new HttpStatusException(response.Item1);
			}
		}

		private async Task GetCategory()
		{
			var request = m_ClientFactory.FetchItem(1, m_GetSearchTask, CancellationToken.None).GetCategoriesAsync();
			var response = await request;
			if (response.Item1 == HttpStatusCode.OK)
			{
				response.Item2.ForEach((category) =>
				{
					{ m_CategoryMap.Add(category.Id, category); }
					{ m_CategoryList.Add(category.Id); }

					// Creates the section's id list on the first category seen for it. Later
					// categories of the same section append to that list.
					if (!m_SectionToCategoriesMap.ContainsKey(category.SectionId))
					{
						m_SectionToCategoriesMap.Add(category.SectionId, new List<long>());
					}

					m_SectionToCategoriesMap[category.SectionId].Add(category.Id);
				});
			}
			else
			{
				throw new HttpStatusException(response.Item1);
			}
		}

		private async Task GetCommon()
		{
			var request = m_ClientFactory.FetchDetails(1, m_GetSearchTask, CancellationToken.None).GetPropertiesAsync();
			var response = await request;

			if (response.Item1 != HttpStatusCode.OK)
				throw new HttpStatusException(response.Item1);

			var property = response.Item2;
			// A null body counts as a server error, so Init fails instead of leaving a half-filled
			// cache.
			if (property == null) { throw new HttpStatusException(HttpStatusCode.InternalServerError); }
			//Build Car Data
			m_CarMakes.AddRange(property.VehicleMakes);
			// Creates an empty model list for every listed make. This means GetCarModels("") can
			// index every make without a missing key. A make listed twice throws here.
			m_CarMakes.ForEach((maker) => { m_CarModels.Add(maker, new List<string>()); });
			property.VehicleModels
				.ForEach((VehicleModel) =>
						{
							// A model whose make was not in VehicleMakes still gets a list.
							// However, it is left out of the all-makes result in GetCarModels.
							if (!m_CarModels.ContainsKey(VehicleModel.ParentMake))
							{
								m_CarModels.Add(VehicleModel.ParentMake, new List<string>());
							}
							m_CarModels[VehicleModel.ParentMake].Add(VehicleModel.Model);
						});
			m_PropertyTypes.AddRange(property.PropertyTypes);
			m_PropertyBedrooms.AddRange(property.PropertyBedrooms);
			m_PropertyFinish.AddRange(property.PropertyFinish);
			m_PropertyGarden.AddRange(property.PropertyGarden);
			m_PropertyPool.AddRange(property.PropertyPool);
			property.Regions
				.ForEach((region) =>
						{
							{ m_RegionMap.Add(region.Id, region); }
							{ m_RegionList.Add(region.Id); }
							{ m_RegionToLocalityMap.Add(region.Id, new List<long>()); }
						});
			property.Localities
				.ForEach((locality) =>
						{
							{ m_LocalityMap.Add(locality.Id, locality); }
							{ m_LocalityList.Add(locality.Id); }
							if (!m_RegionToLocalityMap.ContainsKey(locality.RegionId))
							{
								m_RegionToLocalityMap.Add(locality.RegionId, new List<long>());
							}
							m_RegionToLocalityMap[locality.RegionId].Add(locality.Id);
						});
			m_Fuel.AddRange(property.VehicleFuel);
			m_Transmission.AddRange(property.VehicleTransmission);
			m_Doors.AddRange(property.VehicleDoors);
			// Add throws if a PriceFor key already exists, which is why Init clears m_FilterPrices
			// first.
			m_FilterPrices.Add(PriceFor.Cars, property.FilterPrices_Cars);
			m_FilterPrices.Add(PriceFor.PropertyForSale, property.FilterPrices_PropertyForSale);
			m_FilterPrices.Add(PriceFor.PropertyLongLet, property.FilterPrices_PropertyLongLet);
			m_FilterPrices.Add(PriceFor.PropertyShortLet, property.FilterPrices_PropertyShortLet);
			m_Imported.AddRange(property.VehicleImported);
			m_CandidateStatus.AddRange(property.JobCandidateStatus);
			m_Education.AddRange(property.JobEducation);
			m_JobTypes.AddRange(property.JobTypes);
		}

		public bool RefreshDue(ref DateTime refreshtime, int mins)
		{
			// Returns true and stamps the current time when more than mins minutes have passed.
			// Example: refreshtime 10:00, mins 5. At 10:04 the gap is 4, so it returns false; at
			// 10:06 the gap is 6, so it returns true and refreshtime becomes 10:06.
			if ((DateTime.Now - refreshtime).TotalMinutes > mins)
			{
				refreshtime = DateTime.Now;
				return true;
			}
			return false;
		}

		//utils

		//Sections
		public int GetSectionCount()
		{
			return m_SectionList.Count;
		}

		/// <summary>
		/// Returns null for an unknown id. Otherwise it returns a new Section built from the stored
		/// one.
		/// </summary>
		public Section GetSection(long sectionid)
		{
			if (m_SectionMap.ContainsKey(sectionid))
			{
				return new Section(m_SectionMap[sectionid]);
			}
			return null;
		}

		public Section GetSectionAt(int idx)
		{
			if (idx >= 0 && idx < m_SectionList.Count)
			{
				return new Section(m_SectionMap[m_SectionList[idx]]);
			}
			return null;
		}

		public long GetSectionIdAt(int idx)
		{
			if (idx >= 0 && idx < m_SectionList.Count())
			{
				return m_SectionList[idx];
			}
			// An out-of-range index yields section id 1 rather than an error value.
			return 1;
		}

		public string GetSectionName(long sectionid)
		{
			Section s = GetSection(sectionid);
			if (s != null)
			{
				return s.Name;
			}
			return "";
		}

		//Category
		public Category GetCategory(long categoryid)
		{
			if (m_CategoryMap.ContainsKey(categoryid))
			{
				return new Category(m_CategoryMap[categoryid]);
			}
			return null;
		}

		public string GetCategoryName(long categoryid)
		{
			Category c = GetCategory(categoryid);
			if (c != null)
			{
				return c.Name;
			}
			return "";
		}

		public Category GetCategoryAt(int idx)
		{
			if (idx < 0 || idx >= m_CategoryList.Count) return null;
			return new Category(m_CategoryMap[m_CategoryList[idx]]);
		}

		public long GetCategoryIdAt(int idx)
		{
			// Out-of-range indexes fall back to the first category id, or to 0 when there are no
			// categories. Example: with three categories, index 7 returns the id at index 0.
			if (idx >= 0 && idx < m_CategoryList.Count)
			{
				return m_CategoryList[idx];
			}
			else if (m_CategoryList.Count > 0)
			{
				return m_CategoryList[0];
			}
			return 0;
		}

		public int GetSectionCategoryCount(long sectionid)
		{
			if (m_SectionToCategoriesMap.ContainsKey(sectionid))
			{
				return m_SectionToCategoriesMap[sectionid].Count;
			}
			return 0;
		}

		public Category GetSectionCategoryAt(long sectionid, int idx)
		{
			try
			{
				// An unknown section throws KeyNotFoundException and a bad index throws
				// ArgumentOutOfRangeException. The catch turns both into null.
				if (m_CategoryMap.ContainsKey(m_SectionToCategoriesMap[sectionid][idx]))
					return new Category(m_CategoryMap[m_SectionToCategoriesMap[sectionid][idx]]);
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		public long GetSectionCategoryIdAt(long sectionid, int idx)
		{
			try
			{
				// The catch turns failures into 0. When the category exists, the result equals the
				// stored id in the section list.
				if (m_CategoryMap.ContainsKey(m_SectionToCategoriesMap[sectionid][idx]))
					return m_CategoryMap[m_SectionToCategoriesMap[sectionid][idx]].Id;
				return 0;
			}
			catch (System.Exception)
			{
				return 0;
			}
		}

		public List<Category> GetSectionCategories(int sectionid)
		{
			var l = new List<Category>();
			if (m_SectionToCategoriesMap.ContainsKey(sectionid))
			{
				// GetCategory returns null for an id missing from the category map, so the result
				// can contain null entries.
				m_SectionToCategoriesMap[sectionid].ForEach((c) => l.Add(GetCategory(c)));
			}
			return l;
		}

		public List<string> GetCarMakes()
		{
			return new List<string>(m_CarMakes);
		}

		public List<string> GetCarModels(string Make)
		{
			List<string> list = new List<string>();
			// An empty make means all makes, with models concatenated in make order. Any other
			// unknown make gives an empty list.
			if (Make != "")
			{
				if (m_CarModels.ContainsKey(Make))
				{
					list = m_CarModels[Make];
				}
			}
			else
			{
				for (int i = 0; i < m_CarMakes.Count; i++)
				{
					list.AddRange(m_CarModels[m_CarMakes[i]]);
				}
			}
			// Copies the list so that callers cannot change the list held in m_CarModels.
			return new List<string>(list);
		}

		public List<StringId> GetPropertyTypes()
		{
			return new List<StringId>(m_PropertyTypes);
		}

		public List<StringId> GetPropertyBedroomsList()
		{
			return new List<StringId>(m_PropertyBedrooms);
		}

		public List<StringId> GetPropertyFinishList()
		{
			return new List<StringId>(m_PropertyFinish);
		}

		public List<StringId> GetPropertyPoolList()
		{
			return new List<StringId>(m_PropertyPool);
		}

		public List<StringId> GetPropertyGardenList()
		{
			return new List<StringId>(m_PropertyGarden);
		}

		public string GetPropertyType(int PropertyType)
		{
			return CheckArray(PropertyType, m_PropertyTypes);
		}

		public string GetPropertyBedrooms(int Bedrooms)
		{
			return CheckArray(Bedrooms, m_PropertyBedrooms);
		}

		public string GetPropertyFinish(int Finish)
		{
			return CheckArray(Finish, m_PropertyFinish);
		}

		public string GetPropertyGarden(int Garden)
		{
			return CheckArray(Garden, m_PropertyGarden);
		}

		public string GetPropertyPool(int Pool)
		{
			return CheckArray(Pool, m_PropertyPool);
		}

		string CheckArray(int Id, List<StringId> Items)
		{
			string Value = "";
			// Linear search: the first item with a matching Id wins, and "" means no match.
			StringId stringId = Items.Find((item) => item.Id == Id);
			if (stringId != null)
			{
				Value = stringId.Item;
			}
			return Value;
		}

		public List<Region> GetRegions()
		{
			List<Region> ret = new List<Region>();
			for (int i = 0; i < m_RegionList.Count; i++)
			{
				long id = m_RegionList[i];
				// Returns the stored Region objects themselves, in server order.
				ret.Add(m_RegionMap[id]);
			}
			return ret;
		}

		public Region GetRegion(long regionid)
		{
			// Unlike GetSection, an unknown id throws KeyNotFoundException instead of returning
			// null.
			return new Region(m_RegionMap[regionid]);
		}

		public List<Locality> GetLocalities(long regionid)
		{
			List<Locality> list = new List<Locality>();
			// A region id of 0 or less means all localities, in server order.
			if (regionid > 0)
			{
				if (m_RegionToLocalityMap.ContainsKey(regionid))
				{
					list = m_RegionToLocalityMap[regionid].Select((l) => GetLocality(l)).ToList();
				}
			}
			else
			{
				list.AddRange(m_LocalityList.Select((l) => GetLocality(l)));
			}
			return list;
		}

		public Locality GetLocality(long localityid)
		{
			if (m_LocalityMap.ContainsKey(localityid))
			{
				return new Locality(m_LocalityMap[localityid]);
			}
			// An unknown id yields a default Locality rather than null.
			return new Locality();
		}

		public List<StringId> GetFuelList()
		{
			return new List<StringId>(m_Fuel);
		}

		public string GetFuel(long id)
		{
			// Returns "" when no entry has the id. The same pattern is used for transmission,
			// doors and imported.
			return m_Fuel.Find(f => f.Id == id)?.Item ?? "";
		}

		public List<StringId> GetTransmissionList()
		{
			return new List<StringId>(m_Transmission);
		}

		public string GetTransmission(long id)
		{
			return m_Transmission.Find(t => t.Id == id)?.Item ?? "";
		}

		public List<StringId> GetDoorsList()
		{
			return new List<StringId>(m_Doors);
		}

		public string GetDoors(long id)
		{
			return m_Doors.Find(d => d.Id == id)?.Item ?? "";
		}

		public List<StringId> GetImportedList()
		{
			return new List<StringId>(m_Imported);
		}

		public string GetImported(long id)
		{
			return m_Imported.Find(i => i.Id == id)?.Item ?? "";
		}

		public List<long> GetFilterPrices(RalmeMex.PriceFor pricefor)
		{
			if (m_FilterPrices.ContainsKey(pricefor))
			{
				// Returns a copy, or an empty list if Init never stored that PriceFor.
				return new List<long>(m_FilterPrices[pricefor]);
			}
			return new List<long>();
		}

		public List<StringId> GetCandidateStatus()
		{
			return new List<StringId>(m_CandidateStatus);
		}

		public List<StringId> GetEducation()
		{
			return new List<StringId>(m_Education);
		}
		public List<StringId> GetJobTypes()
		{
			return new List<StringId>(m_JobTypes);
		}
		public List<StringId> GetAddedToSite()
		{
			return new List<StringId>(m_AddedToSite);
		}

		public string GetSectionOrCategory(int sectionid, int categoryid)
		{

			// A category takes precedence over a section. When both ids are 0 or less, the
			// localized ANY string is returned.
			if (categoryid > 0)
			{
				return GetCategoryName(categoryid);
			}
			else if (sectionid > 0)
			{
				return GetSectionName(sectionid);
			}
			else
				return Android.App.Application.Context.GetString(Resource.String.ANY);
		}

		private List<CategoryCount> categoryCount;

		/// <summary>
		/// The constructor creates this list. The same instance is then cleared and refilled on
		/// each refresh and returned to callers.
		/// </summary>
		private List<CategoryCount> m_CategoryCount { get => categoryCount; set => categoryCount = value; }

		public async Task<List<CategoryCount>> GetJobCategoriesWithCount(ApiOptions handler, CancellationToken token)
		{
			try
			{
				// Swallows only HttpStatusException, so a failed request returns the previous
				// counts. Other exceptions propagate.
				await JobsCategoriesAndCounts(handler, token);
			}
			catch (HttpStatusException)
			{
			}

			return m_CategoryCount;
		}

		private async Task JobsCategoriesAndCounts(ApiOptions handler, CancellationToken token)
		{
			// The window is stamped before the request. After any call that passed this check,
			// whether it succeeded or not, further calls skip the fetch for five minutes.
			if (!RefreshDue(ref URLRefreshTime, URLRefreshMinutes))
				return;
			// Uses the caller's token, unlike the Init fetches, which pass CancellationToken.None.
			var response = await m_ClientFactory.FetchItem(0, handler, token).TriggerIndexError();
			if (response.Item1 == HttpStatusCode.OK)
			{
				m_CategoryCount.Clear();
				m_CategoryCount.AddRange(response.Item2);
			}
			else
			{
				throw new HttpStatusException(response.Item1);
			}
		}
	}
}
