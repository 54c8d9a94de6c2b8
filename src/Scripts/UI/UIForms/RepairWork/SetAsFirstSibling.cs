/*
 * When enabled and on each click, moves this object to the end of its sibling list, which draws it
 * above its siblings in Unity UI. Clicks then invoke onclick.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    public class SetAsFirstSibling : MonoBehaviour, IPointerClickHandler
    {
        public Action onclick;

        private void OnEnable()
        {
            transform.SetAsLastSibling();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            transform.SetAsLastSibling();
            onclick?.Invoke();

        }
    }
}
