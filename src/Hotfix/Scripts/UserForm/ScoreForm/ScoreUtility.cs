/*
 * Shuffles a list by moving randomly picked elements into a new list, leaving the passed-in list
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RepairMachine
{
    /// <summary>   分数相关类   </summary>
    public static class ScoreUtility
    {
        /// <summary>  返回一个已经随机顺序的List  </summary>
        public static List<T> GetRandomList<T>(List<T> list)
        {
            var newList = new List<T>();
            while (list.Count > 0)
            {
                // Unity's integer Range excludes the maximum, so the index always falls inside the
                // remaining elements.
                var index = Random.Range(0, list.Count);
                newList.Add(list[index]);
                list.RemoveAt(index);
            }

            return newList;
        }
    }
}
