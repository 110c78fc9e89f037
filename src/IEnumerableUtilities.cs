using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Utility methods for IEnumerables.
/// </summary>
public static class IEnumerableUtilities
{
    /// <summary>
    /// Splits an IEnumerable into two different subsets, the second starting at the first element validating the provided predicate.
    /// </summary>
    /// <typeparam name="T">Type of the collection.</typeparam>
    /// <param name="collection">Collection to split.</param>
    /// <param name="first">Predicate for the first element of the split subsets.</param>
    /// <returns>A tuple containing the two subsets.</returns>
    public static (IEnumerable<T>, IEnumerable<T>) SplitAtFirst<T>(this IEnumerable<T> collection, System.Predicate<T> first)
    {
        // Enumerates the collection up to three times, so it must give the same sequence each
        // time.
        var i = 0;
        foreach(var e in collection)
        {
            if(first(e))
            {
                break;
            }
            i++;
        }
        return (collection.Take(i), collection.Skip(i));
    }

    /// <summary>
    /// Splits an IEnumerable into subsequences where each element of a subsequence validate a predicate.
    /// </summary>
    /// <typeparam name="T">The type of the collection.</typeparam>
    /// <param name="collection">The collection to split.</param>
    /// <param name="predicate">The predicate to apply on each element of the collection.</param>
    /// <returns>A list of subsequences of the collection where each element validate a predicate.</returns>
    public static List<List<T>> SplitToSequences<T>(this IEnumerable<T> collection, System.Predicate<T> predicate)
    {
        // Starts a new list at every matching element that follows a non-matching one; the
        // non-matching elements are dropped.
        var leading = true;
        var result = new List<List<T>>();
        foreach(var e in collection)
        {
            if(predicate(e))
            {
                if(leading)
                {
                    leading = false;
                    result.Add(new List<T>());
                }
                result.Last().Add(e);
            }
            else
            {
                leading = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Splits an IEnumerable into subsequences where each pair of elements of a subsequence validate a predicate.
    /// </summary>
    /// <typeparam name="T">The type of the collection.</typeparam>
    /// <param name="collection">The collection to split.</param>
    /// <param name="predicate">The predicate to apply on each pair of elements of the collection.</param>
    /// <returns>A list of subsequences of the collection where each pair of element validate a predicate.</returns>
    public static List<List<T>> SplitToSequences<T>(this IEnumerable<T> collection, System.Predicate<(T, T)> predicate)
    {
        var leading = true;
        var result = new List<List<T>>();
        // Count() walks the whole collection; an empty one returns an empty result.
        if(collection.Count() == 0)
        {
            return result;
        }
        var previous = collection.First();
        var added = false;
        foreach(var element in collection.Skip(1))
        {
            if(predicate((previous, element)))
            {
                if(leading)
                {
                    leading = false;
                    result.Add(new List<T>());
                }
                // Adds previous only when the run starts, so a run of three linked elements gives
                // [a,b,c] and not [a,b,b,c].
                if(!added)
                {
                    result.Last().Add(previous);
                }
                result.Last().Add(element);
                added = true;
            }
            else
            {
                leading = true;
                added = false;
            }
            previous = element;
        }
        return result;
    }

    /// <summary>
    /// Writes a collection in a file. Each element of the collection is written on a different line.
    /// </summary>
    /// <param name="valueRecords">The collection to write in a file.</param>
    /// <param name="filename">The file in which to write the collection.</param>
    public static void WriteInFile(this IEnumerable<Vector2> valueRecords, string filename)
    {
        var fileStrings = new List<string>();

        foreach (var point in valueRecords)
        {
            // Commas are changed to dots so a culture with a decimal comma still writes dots.
            fileStrings.Add(string.Format("{0}\t{1}", point.x, point.y).Replace(",", "."));
        }

        File.WriteAllLines(filename, fileStrings.ToArray());
    }
}
