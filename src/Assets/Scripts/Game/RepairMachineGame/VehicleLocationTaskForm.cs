/*
 * Task form where the player drags a car image inside a container panel and is scored on where the
 * image ends up. OnInit finds the image and hooks its drag events. The begin-drag handler records
 * the offset between pointer and image and computes the allowed range. Each drag step then moves
 * the image to pointer plus offset, clamped to that range. SubQuestion checks the image's local
 * position against two windows and reports half a point for each window it falls in.
 */
using System.Collections.Generic;
using BindingsRx.Bindings;
using GameFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace RepairMachine
{
    /// <summary>
    /// 车辆定位状态
    /// </summary>
	public class VehicleLocationTaskForm : MTaskUIFormLogic
	{
        private Image carImage;
        Vector3 offset;
        public RectTransform container;

        /// <summary>
        /// World-space bounds for the image pivot, recomputed by SetDragRange at the start of each
        /// drag.
        /// </summary>
        float minX, maxX, minY, maxY;

        RectTransform rt;

        List<QuestionAnswerInfo> infos = new List<QuestionAnswerInfo>();
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            carImage = transform.Find("RightQuestion/BG/CarImage").GetComponent<Image>();
            rt = carImage.GetComponent<RectTransform>();

            carImage.OnBeginDragAsObservable().Subscribe(eventData => {
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.enterEventCamera, out var p))
                {
                    // Keeps the grab point under the pointer so the image does not jump to put its
                    // pivot on the pointer.
                    offset = rt.position - p;
                    SetDragRange();
                }
            });

            carImage.OnDragAsObservable().Subscribe(eventData => {
                if(RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out var p))
                {
                    rt.position = DragRangeLimit(p + offset);
                }
            });
        }

        private void SetDragRange()
        {
            // Container edge is its position minus the pivot share of its scaled width, moved
            // inward by the image's own extent from its pivot so the whole image stays inside;
            // e.g. a container at x 0 with pivot 0.5, width 400 and scale 1 has edges at -200 and
            // 200, so a 100-wide image with pivot 0.5 gets minX -150 and maxX 150.
            minX = container.position.x - container.pivot.x * container.rect.width * container.lossyScale.x + rt.rect.width * rt.pivot.x * rt.lossyScale.x;
            maxX = container.position.x + (1 - container.pivot.x) * container.rect.width * container.lossyScale.x - rt.rect.width * (1- rt.pivot.x) * rt.lossyScale.x;

            minY = container.position.y - container.pivot.y * container.rect.height * container.lossyScale.y + rt.rect.height * rt.pivot.y * rt.lossyScale.y;
            maxY = container.position.y + (1 - container.pivot.y) * container.rect.height * container.lossyScale.y - rt.rect.height * (1- rt.pivot.y) * rt.lossyScale.y;
        }

        private Vector3 DragRangeLimit(Vector3 pos)
        {
            pos.x = Mathf.Clamp(pos.x, minX, maxX);
            pos.y = Mathf.Clamp(pos.y, minY, maxY);

            return pos;
        }

        protected override List<QuestionAnswerInfo> SubQuestion()
        {
            RectTransform rt = carImage.GetComponent<RectTransform>();

            // Tests local position, not the world position used while dragging; both bounds are
            // exclusive, so an x of exactly 294 or 325 scores 0.
            if (rt.localPosition.x < 325f && rt.localPosition.x > 294f)
            {
                infos.Add(new QuestionAnswerInfo("汽车横向中心线位置", "前轴与白线重合","0.5", GetResult(0.5f)));
            }
            else
            {
                infos.Add(new QuestionAnswerInfo("汽车横向中心线位置", "前轴未与白线重合", "0", GetResult(0f)));
            }

            if (rt.localPosition.y < 170f && rt.localPosition.y > 140f)
            {
                infos.Add(new QuestionAnswerInfo("汽车纵向中心线位置", "与红线对齐", "0.5", GetResult(0.5f)));
            }
            else
            {
                infos.Add(new QuestionAnswerInfo("汽车纵向中心线位置", "未与红线对齐", "0", GetResult(0f)));
            }
            // infos is a field, so entries are appended to it and that same list is returned.
            return infos;
        }
	}
}
