/*
 * Reports on the children of its own transform: how many there are, whether that count has reached
 * maxchildCount, and the first child's name, or an empty string when it has none.
 */
using UnityEngine;

namespace RepairMachine
{
    public class VehicleConsultationGrid : MonoBehaviour
    {
        //重要
        public int maxchildCount = 1;

        public int GetChildItemCount()
        {
            return transform.childCount;
        }
        public bool IsFull()
        {
            // With the default maxchildCount of 1, a single child already counts as full.
            return GetChildItemCount() >= maxchildCount;
        }
        public string GetItemName()
        {
            if (transform.childCount > 0)
                return transform.GetChild(0).name;
            else return "";
        }
    }
}
