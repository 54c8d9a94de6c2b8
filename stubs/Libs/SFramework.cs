// Stand-in for SFramework's helpers: SetObjsShow shows the object at an index among a set and hides the others.
using System.Collections.Generic;
using UnityEngine;

namespace SFramework
{
    public static class ComponentExtensions
    {
        /// <summary>Shows objs[index] and hides every other entry (an index out of range hides all).</summary>
        public static void SetObjsShow(this Component self, IList<GameObject> objs, int index)
        {
            if (objs == null) return;
            for (int i = 0; i < objs.Count; i++)
                if (objs[i]) objs[i].SetActive(i == index);
        }
    }
}
