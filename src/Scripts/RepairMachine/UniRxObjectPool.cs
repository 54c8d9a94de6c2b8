/*
 * Pools instances of one prefab through UniRx's ObjectPool: new instances are created under the
 * given parent, and each rented instance is moved back under that parent, placed last among its
 * siblings and activated.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Toolkit;

namespace RepairMachine
{
    public class UniRxObjectPool : ObjectPool<Transform>
    {
        GameObject prefab;
        Transform prefabParent;

        public UniRxObjectPool(GameObject prefab, Transform parent)
        {
            this.prefab = prefab;
            prefabParent = parent;
        }

        protected override Transform CreateInstance()
        {
            return UnityEngine.Object.Instantiate(prefab, prefabParent).transform;
            
        }

        protected override void OnBeforeRent(Transform instance)
        {
            base.OnBeforeRent(instance);
            // Re-parenting brings back an instance that was moved elsewhere while it was rented.
            instance.parent = prefabParent;
            instance.SetAsLastSibling();
            instance.gameObject.SetActive(true);
        }
    }
}
