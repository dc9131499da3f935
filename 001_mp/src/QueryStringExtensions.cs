/*
 * Turns an object's public property values into request parameters, either as an escaped query
 * string or as a name/value collection. Both skip null-valued properties. The query-string form
 * joins collections of primitives, strings or enums into one delimited value, while the collection
 * form writes single enum values as integers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

static class QueryStringExtensions
{
    public static string ToQueryString(this object obj, string arrayParameterDelimiter = ",")
    {
        if (obj == null)
            throw new ArgumentNullException(nameof(obj));

        // Only readable properties with non-null values are kept, keyed by property name, so a
        // null property produces no key=value pair at all.
        var properties = (from p in obj.GetType().GetProperties()
                          where p.CanRead
                          let value = p.GetValue(obj)
                          where value != null
                          select new { Key = p.Name, Value = value })
                         .ToDictionary(x => x.Key, x => x.Value);

        // Strings are enumerable chars, so they are excluded to stay single values. Keys are
        // copied to a list so the loop can replace dictionary values without enumerating the
        // dictionary.
        var collections = properties
                                        .Where(x => !(x.Value is string) && x.Value is IEnumerable)
                                        .Select(x => x.Key)
                                        .ToList();

        foreach (var collection in collections)
        {
            var valueType = properties[collection].GetType();

            // Generic collections use their first type argument and arrays their element type; a
            // non-generic, non-array collection yields null here and is written as it is.
            var elemType = valueType.IsGenericType
                ? valueType.GetGenericArguments()[0]
                : valueType.GetElementType();
            if (elemType == null)
                continue;

            // Primitive and string elements are joined, e.g. int[] {1, 2} becomes "1,2" with the
            // default comma; other element types such as classes keep the collection object and
            // its ToString output.
            if (elemType.IsPrimitive || elemType == typeof(string))
            {
                var enumerable = properties[collection] as IEnumerable;
                properties[collection] =
                    string.Join(arrayParameterDelimiter, enumerable.Cast<object>());
            }
            else if (elemType.IsEnum)
            {
                // Enum members are written as integers, e.g. two members valued 0 and 2 become
                // "0,2".
                var enumerable = properties[collection] as IEnumerable;
                var values = new List<long>();
                foreach (var item in enumerable)
                {
                    values.Add(Convert.ToInt32(item));
                }
                properties[collection] =
                   string.Join(arrayParameterDelimiter, values);
            }
        }

        // Escaping happens after joining, so the delimiter is escaped too: "1,2" is sent as 1%2C2.
        var queryString = string.Join("&", properties
            .Select(x => string.Concat(
                Uri.EscapeDataString(x.Key), "=",
                Uri.EscapeDataString(x.Value.ToString()))));

        return queryString;
    }

    /// <summary>
    /// Collections are not joined here, so a collection property is added through its own ToString
    /// output.
    /// </summary>
    public static NameValueCollection ToNameValueCollection(this object obj)
    {
        var collection = new NameValueCollection();
        var properties = obj.GetType().GetProperties().ToList();
        properties.ForEach(property =>
        {
            var value = property.GetValue(obj);
            if (value != null)
            {
                var strValue = value is Enum ? ((int)value).ToString() : value.ToString();
                collection.Add(property.Name, strValue);
            }
        });
        return collection;
    }
}
