/*
 * Shows every tool-box data-table row in a scrolling grid and lets the user move up to four tools
 * into a choose area, then hand them to the backpack. The two reactive collections are shared with
 * the choose area, and removals or additions on the tool list resize and redraw the grid. The grid
 * and choose area are only set up after the sprite atlas finishes loading, so cell rendering can
 * rely on the atlas.
 */
using System.Collections.Generic;
using SuperScrollView;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using Log = UnityGameFramework.Runtime.Log;

namespace RepairMachine
{
    public class ToolboxForm : MUIFormLogic
    {
        public Button btn_Sub;
        public Button btn_Exit;
        public LoopGridView loopGridView;
        public ToolboxChooseArea toolboxChooseArea;

        /// <summary> 工具箱中物品 </summary>
        private ReactiveCollection<DRToolBoxItem> toolBoxItems;
        /// <summary> 选中的物品 </summary>
        private ReactiveCollection<DRToolBoxItem> chooseBoxItems = new ReactiveCollection<DRToolBoxItem>();
        private SpriteAtlas spriteAtlas;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            btn_Sub.onClick.AddListener(() =>
            {
                // Chosen items go to the backpack and the choose list is emptied, so each chosen
                // item is handed over once.
                for (var i = 0; i < chooseBoxItems.Count; i++)
                {
                    GameEntry.Backpack.BackpackItems.Add(chooseBoxItems[i]);
                }
                //总之就去清空
                chooseBoxItems.Clear();
            });
            btn_Exit.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
            });

            var dtToolBoxItems = GameEntry.DataTable.GetDataTable<DRToolBoxItem>();
            toolBoxItems = dtToolBoxItems.ToReactiveCollection();
            // The atlas name is read from the first row, so the table must not be empty and every
            // item's sprite must be in that one atlas.
            GameEntry.Resource.LoadAsset(GlobalUtility.AssetURLUtility.GetSpriteAtlas(toolBoxItems[0].SpriteAtlasName), new GameFramework.Resource.LoadAssetCallbacks((assetName, asset, duration, userdata) => { 
                spriteAtlas = (SpriteAtlas)asset;
                GameEntry.Backpack.backSpriteAtlas = spriteAtlas;
                loopGridView.InitGridView(dtToolBoxItems.Count, OnGetItemByRowColumn);
                //备用区域设置
                toolboxChooseArea.Init(toolBoxItems, chooseBoxItems, spriteAtlas);
                },
                (assetName, status, errorMessage, Data) => { Log.Error($"Can not load SpriteAtlas '{toolBoxItems[0].SpriteAtlasName}' from '{assetName}' with error message  '{errorMessage}'."); }));
            
            //移除时方便后续移除对应的选项
            toolBoxItems.ObserveRemove().Subscribe(_ =>
            {
                loopGridView.SetListItemCount(toolBoxItems.Count);
                loopGridView.RefreshAllShownItem();
            }).AddTo(this);
            //监听背包添加的新物品
            toolBoxItems.ObserveAdd().Subscribe(_ =>
            {
                loopGridView.SetListItemCount(toolBoxItems.Count);
                loopGridView.RefreshAllShownItem();
            }).AddTo(this);
        }
        /// <summary>  初始化Item物品展示信息 </summary>
        private LoopGridViewItem OnGetItemByRowColumn(LoopGridView gridView, int index, int row, int column)
        {
            LoopGridViewItem item = gridView.NewListViewItem("ToolboxGrid");
            var itemScript = item.GetComponent<ToolboxGrid>();
            var itemData = toolBoxItems[index];
            if (itemData == null)
            {
                return null;
            }
            // Grid items are pooled and reused for different indices, so the click handler is
            // attached once per item and reads the item script's current drToolBoxItem instead of
            // capturing this call's itemData.
            if (item.IsInitHandlerCalled == false)
            {
                item.IsInitHandlerCalled = true;
                //监听按钮，Item转移到SelectedItem对应的区域
                itemScript.InitAndOnClickEvent().Subscribe(_ =>
                {
                    SelectedItem(itemScript.drToolBoxItem);
                }).AddTo(this);
            }
            var sprite = spriteAtlas.GetSprite(itemData.SpriteName);
            itemScript.SetItemData(itemData, sprite);
            return item;
        }
        
        /// <summary> 点击物品时将物品加入备用区域 </summary>
        public void SelectedItem(DRToolBoxItem item)
        {
            // At most four items can be chosen; removing the item from the tool list fires
            // ObserveRemove, which shrinks and redraws the grid.
            if (chooseBoxItems.Count >= 4) return;
            toolBoxItems.Remove(item);
            chooseBoxItems.Add(item);
        }
    }
}
