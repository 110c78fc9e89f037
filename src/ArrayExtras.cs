using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Extensions for arrays.
/// </summary>
public static class ArrayExtras
{
    /// <summary>
    /// Fetch the index of the first element that corresponds to the predicate.
    /// </summary>
    /// <typeparam name="T">Type of the array elements.</typeparam>
    /// <param name="that">Array to fetch the index from.</param>
    /// <param name="predicate">Predicate used to find the element.</param>
    /// <returns>The index of the first element that corresponds to the predicate, or null if no element was found.</returns>
    public static int? GetFirstIndexOf<T>(this T[] that, Predicate<T> predicate)
    {
        // Counts positions while walking the array and returns the first one whose predicate is
        // true.
        var i = 0;
        foreach(var element in that)
        {
            if(predicate(element))
            {
                return i;
            }
            i++;
        }
        return null;
    }

    /// <summary>
    /// Split an IEnumerable into subsets.
    /// </summary>
    /// <typeparam name="T">Type of the array.</typeparam>
    /// <param name="that">IEnumerable to split.</param>
    /// <param name="predicate">Predicate used as a delimiter. Elements that correspond to this predicate will not be added to any resulting subset.</param>
    /// <returns>A list of subsets from the source IEnumerable.</returns>
    public static List<List<T>> Split<T>(this IEnumerable<T> that, Predicate<T> predicate)
    {
        // Runs of non-matching elements become one list each. For a,B,B,c,D with upper case
        // matching the result is [[a],[c]].
        var result = new List<List<T>>();
        var first = true;
        foreach(var element in that)
        {
            if(!predicate(element))
            {
                if(first)
                {
                    result.Add(new List<T>(1));
                    first = false;
                }
                result.Last().Add(element);
            }
            else
            {
                first = true;
            }
        }
        return result;
    }
}
