/*
 * Builds a tabbed tool box. Tool data rows are grouped by tool type, and each child ToolBoxShow
 * gets the group that its index maps to. A toggle-group index stream then decides which single
 * child is visible. A grid-item callback fills pooled cells from the protective-tools group, and
 * SetDelName hands one names array to every child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using GameFramework.DataTable;
using SuperScrollView;
using UniRx;

namespace RepairMachine
{
    public class ToolBoxPanel : MonoBehaviour
    {
        /// <summary>
        /// Keyed by ToolType, with each list in the data table's row order.
        /// </summary>
        private Dictionary<string, List<DRToolBoxItem>> toolBoxDic = new Dictionary<string, List<DRToolBoxItem>>();

        public ToggleGroupSelected toggleGroupSelected;
        public ToolBoxShow[] toolBoxShows;
        string key = "ProtectiveTools";

        private void Start()
        {
            Init();
        }

        public void Init()
        {
            // Children are taken in hierarchy order, and that order decides which tool type each
            // one shows through GetKey.
            toolBoxShows = GetComponentsInChildren<ToolBoxShow>();
            var toolBoxItems = GameEntry.DataTable.GetDataTable<DRToolBoxItem>().GetAllDataRows();
            for (int i = 0; i < toolBoxItems.Length; i++)
            {
                // Rows are appended, so calling Init a second time would add every row again.
                if (!toolBoxDic.ContainsKey(toolBoxItems[i].ToolType))
                {
                    toolBoxDic[toolBoxItems[i].ToolType] = new List<DRToolBoxItem>();
                }
                toolBoxDic[toolBoxItems[i].ToolType].Add(toolBoxItems[i]);
            }
            for (int i = 0; i < toolBoxShows.Length; i++)
            {
                // Each type that GetKey returns for these indices needs at least one row, or the
                // dictionary lookup throws.
                toolBoxShows[i].Init(toolBoxDic[GetKey(i)]);
            }

            toggleGroupSelected.toggleIndex.Subscribe(index =>
            {
                // Hides every child first, then shows only the selected one. An index outside the
                // children array throws.
                for (int i = 0; i < toolBoxShows.Length; i++)
                {
                    toolBoxShows[i].gameObject.SetActive(false);
                }
                toolBoxShows[index].gameObject.SetActive(true);
            });
        }

        /// <summary>
        /// Maps indices 0 to 3 onto the four type keys. Any other index, such as 4 or -1, falls
        /// back to ProtectiveTools.
        /// </summary>
        private string GetKey(int index)
        {
            switch (index)
            {
                case 0:
                    return "ProtectiveTools";
                case 1:
                    return "CommonTools";
                case 2:
                    return "EquipmentTools";
                case 3:
                    return "ExperimentalTools";
                default:
                    return "ProtectiveTools";
            }
        }


        private LoopGridViewItem OnGetItemByRowColumn(LoopGridView view, int index, int row, int column)
        {
            LoopGridViewItem item = view.NewListViewItem("ToolBoxGrid");
            ToolBoxItem itemScript = item.GetComponentInChildren<ToolBoxItem>();
            // The grid reuses cells, so this flag makes Init run once per cell while the data is
            // set on every call.
            if (item.IsInitHandlerCalled == false)
            {
                item.IsInitHandlerCalled = true;
                itemScript.Init();
            }
            // Always reads from the group named by key, using the grid index as the position in
            // that list.
            itemScript.SetItemData(GameEntry.Backpack.GetItemSprite(toolBoxDic[key][index].SpriteName), toolBoxDic[key][index].ToolName);
            return item;
        }


        /// <summary>
        /// 设置删除名称
        /// </summary>
        /// <param name="names"></param>
        public void SetDelName(params string[] names)
        {
            // Every child gets the same array instance, not a copy.
            for (int i = 0; i < toolBoxShows.Length; i++)
            {
                toolBoxShows[i].delNames = names;
            }
        }

    }
}
