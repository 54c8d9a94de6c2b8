/*
 * Lets a UI window be dragged by its title bar while keeping it entirely inside a container
 * rectangle. Pressing the title raises the window. Beginning a drag records the grab offset and
 * computes the allowed world-space range. Each drag event then moves the window to the pointer
 * plus that offset, clamped to the range.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

namespace RepairMachine
{
    public class TerminalController : MonoBehaviour
    {
        Image title;

        Vector3 offset;

        public RectTransform container;

        float minX, maxX, minY, maxY;

        RectTransform rt;
        void Awake()
        {
            title = transform.Find("Title").GetComponent<Image>();

            rt = GetComponent<RectTransform>();
        }
        void Start()
        {

            title.OnPointerDownAsObservable()
                .Subscribe(_ => transform.SetAsLastSibling());
            title.OnBeginDragAsObservable()
                .Subscribe(eventData =>
                {
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.enterEventCamera, out Vector3 globalMousePos))
                    {
                        // Keeps the grabbed point under the pointer instead of snapping the pivot
                        // to it.
                        offset = rt.position - globalMousePos;
                        SetDragRange();
                    }
                });
            title.OnDragAsObservable()
                .Subscribe(eventData =>
                {
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out Vector3 globalMousePos))
                        rt.position = DragRangeLimit(globalMousePos + offset);
                });
        }

        /// <summary>
        /// Gives the container's edges in world space, inset by the window's extent on each side of
        /// its pivot. E.g. with the container at x 0, pivot 0.5, width 1000, scale 1, and a window
        /// 200 wide with pivot 0.5: minX = -500 + 100 = -400, maxX = 500 - 100 = 400.
        /// </summary>
        void SetDragRange()
        {
            minX = container.position.x - container.pivot.x * container.rect.width * container.lossyScale.x + rt.rect.width * rt.pivot.x * rt.lossyScale.x;
            maxX = container.position.x + (1 - container.pivot.x) * container.rect.width * container.lossyScale.x - rt.rect.width * (1 - rt.pivot.x) * rt.lossyScale.x;
            minY = container.position.y - container.pivot.y * container.rect.height * container.lossyScale.y + rt.rect.height * rt.pivot.y * rt.lossyScale.y;
            maxY = container.position.y + (1 - container.pivot.y) * container.rect.height * container.lossyScale.y - rt.rect.height * (1 - rt.pivot.y) * rt.lossyScale.y;
        }

        Vector3 DragRangeLimit(Vector3 pos)
        {
            pos.x = Mathf.Clamp(pos.x, minX, maxX);
            pos.y = Mathf.Clamp(pos.y, minY, maxY);
            return pos;
        }
    }
}
