/*
 * Shows a floating text tip and a floating tool image that follow the mouse, driven by
 * TipShowEventArgs events. The form listens for the event only while open, stores each event's
 * item and visibility in a per-type TipData entry, then refreshes both panels from those entries.
 * OnUpdate moves each visible panel to the pointer every frame.
 */
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RepairMachine
{
    /// <summary> 通用的简易Tip窗体 </summary>
    public class TipForm : MUIFormLogic
    {
        private RectTransform tipItem;
        private Text text_Title;
        private TextMeshProUGUI text_Desc;

        private RectTransform imgItem;
        private Image img_Item;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // Child objects are found by name, so renaming TipItem, TitleText, DescText or ItemImg
            // in the prefab makes initialization throw.
            tipItem = transform.Find("TipItem").GetComponent<RectTransform>();
            text_Title = tipItem.Find("TitleText").GetComponent<Text>();
            text_Desc = tipItem.Find("DescText").GetComponent<TextMeshProUGUI>();
            
            imgItem = transform.Find("ItemImg").GetComponent<RectTransform>();
            img_Item = transform.Find("ItemImg").GetComponent<Image>();

            // Only Tip and ToolImg get entries, so an event of any other type, including the
            // default Undefined, fails at the dictionary lookup.
            tipDic[TipType.Tip] = new TipData(false, null);
            tipDic[TipType.ToolImg] = new TipData(false, null);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            GameEntry.Event.Subscribe(TipShowEventArgs.EventId, OnTipShow);
        }
        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if (tipDic[TipType.Tip].showItem) 
                tipItem.localPosition = GetInpuMousePosition();
            if (tipDic[TipType.ToolImg].showItem) 
                imgItem.localPosition = GetInpuMousePosition();
        }
        private Vector2 GetInpuMousePosition()
        {
            // Converts the screen-space mouse position into a point local to the canvas rectangle,
            // using the canvas camera, so it can be assigned to a panel's localPosition.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_CachedCanvas.transform as RectTransform, Input.mousePosition, m_CachedCanvas.worldCamera, out var result);
            return result;
        }
        
        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            GameEntry.Event.Unsubscribe(TipShowEventArgs.EventId, OnTipShow);
        }


        private Dictionary<TipType, TipData> tipDic = new();
        private void OnTipShow(object sender, GameEventArgs e)
        {
            TipShowEventArgs data = (TipShowEventArgs)e;
            // Only the entry for the event's type changes; both panels are then refreshed, so the
            // other panel keeps its last state.
            tipDic[data.showTipType].boxItem = data.boxItem;
            tipDic[data.showTipType].showItem = data.isShowTip;
            if (tipDic[TipType.Tip].showItem)
            {
                tipItem.gameObject.SetActive(true);
                text_Title.text = tipDic[TipType.Tip].boxItem.ToolName;
                text_Desc.text = tipDic[TipType.Tip].boxItem.ToolName;
            }
            else
            {
                tipItem.gameObject.SetActive(false);
            }

            if (tipDic[TipType.ToolImg].showItem)
            {
                imgItem.gameObject.SetActive(true);
                img_Item.sprite = GameEntry.Backpack.GetItemSprite(tipDic[TipType.ToolImg].boxItem.SpriteName);
            }
            else
            {
                imgItem.gameObject.SetActive(false);
            }
        }
    }

    public class TipShowEventArgs : GameEventArgs
    {
        /// <summary>
        /// The id is the type's hash, shared by every instance, which is how the subscription in
        /// OnOpen matches these events.
        /// </summary>
        public static readonly int EventId = typeof(TipShowEventArgs).GetHashCode();
        public override int Id => EventId;
        public bool isShowTip;
        public TipType showTipType;
        public DRToolBoxItem boxItem;
        public static TipShowEventArgs Create(bool showTip, TipType showTipType = TipType.Undefined, DRToolBoxItem boxItem = null)
        {
            // Instances come from the framework's reference pool; Clear resets the fields when an
            // instance is returned for reuse.
            var eventArgs = ReferencePool.Acquire<TipShowEventArgs>();
            eventArgs.isShowTip = showTip;
            eventArgs.showTipType = showTipType;
            eventArgs.boxItem = boxItem;
            return eventArgs;
        }
        public override void Clear()
        {
            isShowTip = false;
            showTipType = TipType.Undefined;
            boxItem = null;
        }
    }
    
    public class TipData
    {
        public bool showItem;
        public DRToolBoxItem boxItem;
        
        public TipData(bool showItem, DRToolBoxItem boxItem)
        {
            this.showItem = showItem;
            this.boxItem = boxItem;
        }
    }
}
