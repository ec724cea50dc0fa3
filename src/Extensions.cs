/*
 * Each runs an action on every item in order; Shuffle reorders a list in place, swapping each slot
 * from the end with a random slot at or before it, so an empty or one-item list is left as it is.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Collection helpers used by the room scripts.
/// </summary>
public static class Extensions {

    public static void Each<T>( this IEnumerable<T> source, Action<T> action ) {
        foreach ( var item in source ) {
            action( item );
        }
    }

    public static void Shuffle<T>( this IList<T> list ) {
        for ( int i = list.Count - 1; i > 0; i-- ) {
            int j = UnityEngine.Random.Range( 0, i + 1 );
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }
}
