/*
 * Groups the lookup lists the code uses for property, vehicle and job attributes, along with
 * regions, localities and filter price steps. Each property is a plain pass-through to a private
 * list field. No list is created here, so every one is null until a caller assigns it. Readers
 * must therefore null-check before iterating.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class PropertiesCollection
	{
		/// <summary>
		/// Property attribute options are StringId lists. Their public names do not all match the
		/// fields: PropertyGarden wraps the garden/balcony field and PropertyPool wraps the
		/// extras/pool field.
		/// </summary>
		private List<StringId> m_properties_PropertyType;
		private List<StringId> m_properties_Bedrooms;
		private List<StringId> m_properties_PropertyFinish;
		private List<StringId> m_properties_GardenBalcony;
		private List<StringId> m_properties_ExtrasPool;
		/// <summary>
		/// Vehicle makes are bare strings, while models are VehicleModel objects. Nothing here
		/// links a model to one of the makes.
		/// </summary>
		private List<string> m_vehicles_Makes;
		private List<VehicleModel> m_vehicles_Models;
		private List<StringId> m_vehicles_Fuel;
		private List<StringId> m_vehicles_Transmission;
		private List<StringId> m_vehicles_Doors;
		private List<StringId> m_vehicles_Imported;
		/// <summary>
		/// Job attribute options, also held as StringId lists.
		/// </summary>
		private List<StringId> m_jobs_CandidateStatuses;
		private List<StringId> m_jobs_Educations;
		private List<StringId> m_jobs_Types;
		/// <summary>
		/// Regions and localities are flat lists. Locality carries RegionId and CountryId, and
		/// Region carries CountryId, so a locality is matched to its region by comparing ids, not
		/// by nesting. Nothing checks that each RegionId is present in Regions.
		/// </summary>
		private List<Region> m_regions;
		private List<Locality> m_localities;
		/// <summary>
		/// Filter price steps are whole-number longs, one list per kind of listing. Their order and
		/// uniqueness are not enforced, so a list such as 1000, 500, 500 is stored as given.
		/// </summary>
		private List<long> m_filterPrices_Cars;
		private List<long> m_filterPrices_Property_ForSale;
		private List<long> m_filterPrices_Property_LongLet;
		private List<long> m_filterPrices_Property_ShortLet;
		#region Properties.
		/// <summary>
		/// Private field names can change freely. Renaming one of these public properties changes
		/// what every caller refers to.
		/// </summary>
		public List<StringId> PropertyTypes
		{
			get { return m_properties_PropertyType; }
			set { m_properties_PropertyType = value; }
		}
		public List<StringId> PropertyBedrooms
		{
			get { return m_properties_Bedrooms; }
			set { m_properties_Bedrooms = value; }
		}
		public List<StringId> PropertyFinish
		{
			get { return m_properties_PropertyFinish; }
			set { m_properties_PropertyFinish = value; }
		}
		public List<StringId> PropertyGarden
		{
			get { return m_properties_GardenBalcony; }
			set { m_properties_GardenBalcony = value; }
		}
		public List<StringId> PropertyPool
		{
			get { return m_properties_ExtrasPool; }
			set { m_properties_ExtrasPool = value; }
		}
		public List<string> VehicleMakes
		{
			get { return m_vehicles_Makes; }
			set { m_vehicles_Makes = value; }
		}
		public List<VehicleModel> VehicleModels
		{
			get { return m_vehicles_Models; }
			set { m_vehicles_Models = value; }
		}
		public List<StringId> VehicleFuel
		{
			get { return m_vehicles_Fuel; }
			set { m_vehicles_Fuel = value; }
		}
		public List<StringId> VehicleTransmission
		{
			get { return m_vehicles_Transmission; }
			set { m_vehicles_Transmission = value; }
		}
		public List<StringId> VehicleDoors
		{
			get { return m_vehicles_Doors; }
			set { m_vehicles_Doors = value; }
		}
		public List<StringId> VehicleImported
		{
			get { return m_vehicles_Imported; }
			set { m_vehicles_Imported = value; }
		}
		public List<StringId> JobCandidateStatus
		{
			get { return m_jobs_CandidateStatuses; }
			set { m_jobs_CandidateStatuses = value; }
		}
		public List<StringId> JobEducation
		{
			get { return m_jobs_Educations; }
			set { m_jobs_Educations = value; }
		}
		public List<StringId> JobTypes
		{
			get { return m_jobs_Types; }
			set { m_jobs_Types = value; }
		}
		public List<Region> Regions
		{
			get { return m_regions; }
			set { m_regions = value; }
		}
		public List<Locality> Localities
		{
			get { return m_localities; }
			set { m_localities = value; }
		}
		public List<long> FilterPrices_Cars
		{
			get { return m_filterPrices_Cars; }
			set { m_filterPrices_Cars = value; }
		}
		public List<long> FilterPrices_PropertyForSale
		{
			get { return m_filterPrices_Property_ForSale; }
			set { m_filterPrices_Property_ForSale = value; }
		}
		public List<long> FilterPrices_PropertyLongLet
		{
			get { return m_filterPrices_Property_LongLet; }
			set { m_filterPrices_Property_LongLet = value; }
		}
		public List<long> FilterPrices_PropertyShortLet
		{
			get { return m_filterPrices_Property_ShortLet; }
			set { m_filterPrices_Property_ShortLet = value; }
		}
		#endregion // Properties.

		/// <summary>
		/// The constructor deliberately leaves every list null.
		/// </summary>
		public PropertiesCollection()
		{
		}
	}
}
