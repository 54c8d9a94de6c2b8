using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;
using UnityEngine.EventSystems;

namespace RepairMachine
{
    public class RayManagerComponent : GameFrameworkComponent
    {
        private Camera mainCamera;

        public bool canRay { get; set; }

        public void EmissionRay()
        {
            if (!canRay)
            {
                return;
            }
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
            if (mainCamera == null)
            {
                return;
            }
            if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out var hit, float.PositiveInfinity, 1 << Constant.Layer.RayableLayerId) && !EventSystem.current.IsPointerOverGameObject())
            {
                if (hit.collider.CompareTag("Ground"))
                {
                    GameEntry.Event.Fire(this, RayToGroundEventArgs.Craete(hit.point));
                }
                else if (hit.collider.GetComponent<IRayable>() != null)
                {
                    hit.collider.GetComponent<IRayable>().ReveiveRay();
                }
            }
        }

        public GameObject GetRawImageObj(PointerEventData data, RectTransform rawImgRectTransform, Camera previewCamera)
        {
            GameObject getObj = null;
            Vector2 localCursor = (data.position - (Vector2)rawImgRectTransform.position) / rawImgRectTransform.lossyScale - rawImgRectTransform.rect.position;
            Vector2 normalized = localCursor / rawImgRectTransform.rect.size;
            if (Physics.Raycast(previewCamera.ViewportPointToRay(normalized), out var hit))
            {
                getObj = hit.transform.gameObject;
            }
            return getObj;
        }


    }
}
