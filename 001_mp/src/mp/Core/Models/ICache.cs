/*
 * Read access to cached reference data: sections, categories, car makes and models, property
 * attributes, regions and localities, vehicle attributes and job filter lists. Sections and
 * categories can be walked by position: a count plus "At" and "IdAt" members return the object or
 * its id at an index. Id members return the object, or its display name, directly. Most members
 * return synchronously; only the job-category count fetch takes API options and a cancellation
 * token.
 */
using System.Collections.Generic;
using RalmeMex;
using mp.Libs;

namespace mp.Core.Models
{
    public interface ICache
    {
        int GetSectionCount();
        /// <summary>
        /// The nullable return type lets a lookup with no match give back null.
        /// </summary>
        Section? GetSection( long sectionid );
        Section? GetSectionAt( int idx );
        long GetSectionIdAt( int idx );

        Category? GetCategory( long categoryid );
        Category? GetCategoryAt( int idx );
        long GetCategoryIdAt( int idx );
        string GetCategoryName( long categoryid );

        int GetSectionCategoryCount( long sectionid );
        /// <summary>
        /// The index is a position within the section's own categories, bounded by
        /// GetSectionCategoryCount for the same section id.
        /// </summary>
        Category? GetSectionCategoryAt( long sectionid, int idx );
        long GetSectionCategoryIdAt( long sectionid, int idx );

        string GetSectionName( long sectionid );
        /// <summary>
        /// Takes the section id as int, unlike the long ids of the other section members, so a long
        /// id needs a cast.
        /// </summary>
        List<Category> GetSectionCategories( int sectionid );

        List<string> GetCarMakes();
        List<string> GetCarModels( string Make );

        List<StringId> GetPropertyTypes();
        string GetPropertyType( int ptype );
        List<StringId> GetPropertyBedroomsList();
        List<StringId> GetPropertyPoolList();
        List<StringId> GetPropertyGardenList();
        List<StringId> GetPropertyFinishList();
        string GetPropertyBedrooms( int Bedrooms );
        string GetPropertyFinish( int Finish );
        string GetPropertyGarden( int Garden );
        string GetPropertyPool( int Pool );

        List<Region> GetRegions();
        Region? GetRegion( long regionid );
        List<Locality> GetLocalities( long regionid );
        Locality? GetLocality( long localityid );

        List<StringId> GetFuelList();
        string GetFuel( long id );
        List<StringId> GetTransmissionList();
        string GetTransmission( long id );
        List<StringId> GetDoorsList();
        string GetDoors( long id );
        List<StringId> GetImportedList();
        string GetImported( long id );

        List<StringId> GetCandidateStatus();
        List<StringId> GetEducation();
        List<StringId> GetJobTypes();
        List<StringId> GetAddedToSite();

        /// <summary>
        /// Returns the price steps offered in filters, chosen by the PriceFor kind.
        /// </summary>
        List<long> GetFilterPrices( PriceFor pricefor );

        string GetSectionOrCategory( int sectionid, int categoryid );
        /// <summary>
        /// The only asynchronous member; the token lets a caller cancel the fetch.
        /// </summary>
        System.Threading.Tasks.Task<List<CategoryCount>> GetJobCategoriesWithCount(ApiOptions handler, System.Threading.CancellationToken token);
    }
}
