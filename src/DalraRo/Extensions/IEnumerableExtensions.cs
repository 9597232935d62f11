/*
 * GetRandom returns a uniformly chosen element, or default(T) for an empty sequence, using an
 * exclusive upper bound so the index lies in 0..count-1. ForEach runs an action on each element of
 * any sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DalraRo.Extensions{
    public static class IEnumerableExtensions {

        public static T GetRandom<T>(this IEnumerable<T> source){
            int count = source.Count();
            return count==0 ? default(T) : source.ElementAt(UnityEngine.Random.Range(0, count));
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action){
            foreach(T element in source){
                action(element);
            }
        }

    }

}
