/*
 * Shows the chosen tools in a row of grids and sends a clicked tool back to the toolbox. Init
 * stores the two shared collections and redraws the grids whenever the chosen list changes. Init
 * must run before any grid is clicked. Start subscribes to each grid's click, which removes that
 * item from the chosen list and adds it to toolBoxItems; the removal in turn triggers the redraw.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.U2D;

namespace RepairMachine
{
    public class ToolboxChooseArea:MonoBehaviour
    {
        /// <summary> 选中工具格子 </summary>
        public ToolboxGrid[] grids;
        /// <summary> 选中格子对应的物品信息 </summary>
        private ReactiveCollection<DRToolBoxItem> chooseBoxItems;
        /// <summary> 背包物品格子对应的物品信息 </summary>
        private ReactiveCollection<DRToolBoxItem> toolBoxItems;
        
        private void Start()
        {
            //初始化选择区域的物品信息
            for (var i = 0; i < grids.Length; i++)
            {
                // Copy of the loop index for the closure, so each handler reads its own grid.
                int temp = i;
                grids[i].InitAndOnClickEvent()
                    //过滤为null的数据，证明此时没有使用
                    .Where(_ => grids[temp].drToolBoxItem != null)
                    .Subscribe(_ =>
                    {
                        //初始化成功，绑定点击事件
                        toolBoxItems.Add(grids[temp].drToolBoxItem);
                        chooseBoxItems.Remove(grids[temp].drToolBoxItem);
                    });
            }
        }

        public void Init(ReactiveCollection<DRToolBoxItem> toolBoxItems, ReactiveCollection<DRToolBoxItem> chooseBoxItems, SpriteAtlas spriteAtlas)
        {
            this.toolBoxItems = toolBoxItems;
            this.chooseBoxItems = chooseBoxItems;
            //监听chooseBoxItems数据发生变化，将Item移到ChooseArea区域
            chooseBoxItems.ObserveAdd().Subscribe(addData =>
            {
                // Puts the newly added item in the grid at the last used index; the count-change
                // handler below also redraws it.
                grids[chooseBoxItems.Count - 1].SetItemData(addData.Value, spriteAtlas.GetSprite(addData.Value.SpriteName), true);
            });
            chooseBoxItems.ObserveCountChanged().Subscribe(_ =>
            {
                // Repacks items into the leading grids and clears the rest. For example, after
                // removing the second of three items, the third moves into grid 1 and grid 2 is
                // emptied. The chosen count must stay at or below grids.Length.
                for (var i = 0; i < chooseBoxItems.Count; i++)
                {
                    grids[i].SetItemData(chooseBoxItems[i], spriteAtlas.GetSprite(chooseBoxItems[i].SpriteName), true);
                }

                for (int i = chooseBoxItems.Count; i < grids.Length; i++)
                {
                    grids[i].OnReset();
                }
            });
        }
    }
}
