using RalmeMex;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = System.Object;

internal class ObjectFilters
{
    public ObjectFilters()
    {
    }

    public static IEnumerable<StringId> S(List<StringId> strIds)
    {
        // Keeps only entries whose Id is 1. FindAll builds a new list and
        // leaves the input untouched, so empty input gives an empty result.
        return strIds.FindAll(id => id.Id == 1L);
    }

    /// <summary>
    /// 예 | 1,2,3,4,5
    /// </summary>
    public static string join<T>(IEnumerable<T> list, string delimiter = ",") =>
            string.Join(delimiter, list);

    // 직업
    public static IEnumerable<long> JobTypeIds(IEnumerable<EJobType> eJobTypes)
    {
        // The cast goes through int to the enum's numeric value. The query is lazy and runs again
        // on every enumeration.
        return from jobType in eJobTypes
               select (long)(int)jobType;
    }

    // 학력
    public static IEnumerable<long> EducationLevelIds(IEnumerable<EEducationLevel> eEducationLevels)
    {
        return from level in eEducationLevels
               select (long)(int)level;
    }
}
