/*
 * Inspector-serialized holder of two GameObjects and a string-keyed map of GameObject arrays;
 * Start is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace RepairMachine
{
    public class PlayerRoleChange : SerializedMonoBehaviour
    {
        public GameObject obj;
        public GameObject obj1;

        public Dictionary<string, GameObject[]> gameObjects;
        void Start()
        {
        }

    }
}
