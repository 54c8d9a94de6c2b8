/*
 * Manages one tool slot: it holds the slot's DRToolBoxItem, shows its sprite, raises tip events on
 * hover and exposes the button click. InitAndOnClickEvent must run first, because it looks up the
 * button and the child Image named "ToolboxItem" that the other methods use.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class ToolboxGrid : MonoBehaviour
    {
        private Button btn_OnClick;
        private Image img_Item;
        private IObservable<Unit> onClickEvent;
        
        /// <summary> 表示当前格子内的物品数据 </summary>
        public DRToolBoxItem drToolBoxItem { get; set; }

        public IObservable<Unit> InitAndOnClickEvent()
        {
            btn_OnClick = GetComponent<Button>();
            img_Item = transform.Find("ToolboxItem").GetComponent<Image>();
            
            onClickEvent = btn_OnClick.OnClickAsObservable();
            
            //鼠标悬停时展示物品TIp信息
            img_Item.OnPointerEnterAsObservable()
                .Where(_ => drToolBoxItem != null)
                .Subscribe(_ =>
                {
                    // Fires only while the slot holds an item and shows the tip for it. The exit
                    // handler below hides the tip, and both subscriptions end with this component.
                    GameEntry.Event.Fire(this, TipShowEventArgs.Create(true, TipType.Tip, drToolBoxItem));
                })
                .AddTo(this);
            //鼠标不在区域内时取消物品Tip信息
            img_Item.OnPointerExitAsObservable()
                .Where(_ => drToolBoxItem != null)
                .Subscribe(_ =>
                {
                    GameEntry.Event.Fire(this, TipShowEventArgs.Create(false, TipType.Tip));
                })
                .AddTo(this);
            return onClickEvent;
        }

        public Sprite GetItemImg()
        {
            return img_Item.sprite;
        }
        /// <summary>
        /// This overload also shows or hides the image; the two-argument overload below leaves its
        /// visibility as it is.
        /// </summary>
        public void SetItemData(DRToolBoxItem item, Sprite sprite, bool showImgItem)
        {
            drToolBoxItem = item;
            img_Item.sprite = sprite;
            img_Item.gameObject.SetActive(showImgItem);
        }
        public void SetItemData(DRToolBoxItem item, Sprite sprite)
        {
            drToolBoxItem = item;
            img_Item.sprite = sprite;
        }

        /// <summary>
        /// Empties the slot, so hover tips stop and the choose area's click filter ignores it until
        /// new data is set.
        /// </summary>
        public void OnReset()
        {
            img_Item.sprite = null;
            img_Item.gameObject.SetActive(false);
            drToolBoxItem = null;
        }
    }
}
