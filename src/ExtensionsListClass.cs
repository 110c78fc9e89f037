/*
 * Adds an in-place random shuffle to any IList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

static class ExtensionsListClass
{
    // to shuffle an IList
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;

        while (n > 1)
        {
            n--;
            // Fisher–Yates: k is drawn from 0..n inclusive because the int Random.Range excludes
            // its maximum, so an element may stay in place.
            int k = Random.Range(0, n + 1);

            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
