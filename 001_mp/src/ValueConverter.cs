/*
 * Lenient conversions that return a supplied default instead of throwing, plus a join of list
 * items with ';'.
 */
using System;
using System.Collections.Generic;

internal static class ValueConverter
{
    static public T ConvertTo<T>(object var, T defaultVal = default)
    {
        T ret = defaultVal;
        try
        {

            // Tests the default, not var: when T is an enum, the boxed default is an Enum, so
            // var's text is parsed by name or number.
            if (ret is Enum)
            {
                ret = ParseEnum<T>(var.ToString(), defaultVal);
            }
            else
            {
                ret = (T)Convert.ChangeType(var, typeof(T));
            }
        }
        catch (Exception )
        {
        }
        return ret;
    }

    static public T ParseEnum<T>(string str, T defaultVal = default)
    {
        T ret = defaultVal;
        try
        {
            // Member names must match case exactly, and numeric text parses even when no member
            // has that value.
            ret = (T)Enum.Parse(typeof(T), str);
        }
        catch (Exception )
        {
        }
        return ret;
    }

    static public T ParseEnumFromInt<T>(int var, T defaultVal = default)
    {
        return ParseEnum<T>(var.ToString(), defaultVal);
    }

    static public string JoinToString<T>(this System.Collections.Generic.List<T> source)
    {
        return String.Join(";", source.ConvertAll(x => x.ToString()).ToArray());
    }
}
