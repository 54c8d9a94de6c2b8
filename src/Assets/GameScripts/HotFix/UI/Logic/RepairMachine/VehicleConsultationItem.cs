/*
 * Makes a UI item draggable into VehicleConsultationGrid slots. When a drag begins, the item
 * records its parent and local position and moves under goodsTempParent. It then follows the
 * mouse. On drop over a grid that is not full it becomes that grid's child. Otherwise it returns
 * to where it started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

namespace RepairMachine
{
    public class VehicleConsultationItem : UnityEngine.MonoBehaviour
    {
        public Text itemText;
        public string itemName;

        public int itemId;

        Image grid;
        public Transform originParent;
        public Transform goodsTempParent;

        Vector3 oriPos;
        private void Start()
        {
            grid = GetComponent<Image>();
            itemText = GetComponentInChildren<Text>();
            //委托拖拽
            grid.OnBeginDragAsObservable().Subscribe(pointerEventData =>
            {
                // With its own raycast off, the item cannot block the pointer, so pointerEnter at
                // drop reports what lies beneath it.
                grid.raycastTarget = false;
                originParent = transform.parent;
                // Storing this object as selectedObject lets the drag and drop handlers move it
                // through the event data.
                pointerEventData.selectedObject = gameObject;
                oriPos = pointerEventData.selectedObject.transform.localPosition;
                pointerEventData.selectedObject.transform.SetParent(goodsTempParent);
            });
            grid.OnDragAsObservable().Subscribe(pointerEventData =>
            {
                pointerEventData.selectedObject.transform.position = Input.mousePosition;
            });
            //拖拽结束，在目标grid上
            grid.OnEndDragAsObservable().Where(eventData=>
                eventData.pointerEnter != null && eventData.pointerEnter.GetComponent<VehicleConsultationGrid>()
            ).Subscribe(pointerEventData =>
            {
                VehicleConsultationGrid cGrid = pointerEventData.pointerEnter.GetComponent<VehicleConsultationGrid>();
                // A full grid rejects the item, which goes back to its saved parent and local
                // position.
                if (cGrid.IsFull())
                {
                    pointerEventData.selectedObject.transform.SetParent(originParent);
                    pointerEventData.selectedObject.transform.localPosition = oriPos;
                }
                else
                {
                    pointerEventData.selectedObject.transform.SetParent(cGrid.transform);
                }
                grid.raycastTarget = true;
            });
            //拖拽结束，不在目标grid上 
            grid.OnEndDragAsObservable().Where(eventData =>
                eventData.pointerEnter == null || !eventData.pointerEnter.GetComponent<VehicleConsultationGrid>()
            ).Subscribe(pointerEventData =>
            {
                pointerEventData.selectedObject.transform.SetParent(originParent);
                pointerEventData.selectedObject.transform.localPosition = oriPos;
                grid.raycastTarget = true;
            });
        }
    }
}
