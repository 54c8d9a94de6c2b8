/*
 * Builds the toolbox grid from table rows. Each row clones the grid template under content. Rows
 * named "grid" keep an empty slot, and the others get an icon and a name. A second pass then
 * removes every icon whose name appears in delNames.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework.DataTable;

namespace RepairMachine
{
    public class ToolBoxShow : MonoBehaviour
    {
        public WorkSiteGrid toolboxGrid;
        public List<ToolBoxItem> boxItems = new List<ToolBoxItem>();
        public Transform content;
        public string[] delNames;


        public void Init(List<DRToolBoxItem> toolBoxItems)
        {
            for (int i = 0; i < toolBoxItems.Count; i++)
            {
                var tempGrid = Instantiate(toolboxGrid, content);
                ToolBoxItem toolBox = tempGrid.GetComponentInChildren<ToolBoxItem>();
                if (toolBoxItems[i].ToolName == "grid")
                {
                    // Only the icon is removed; the cloned slot itself stays, which leaves a blank
                    // cell in the layout.
                    Destroy(toolBox.gameObject);
                }
                else
                {
                    toolBox.Init();
                    toolBox.SetItemData(GameEntry.Backpack.GetItemSprite(toolBoxItems[i].SpriteName), toolBoxItems[i].ToolName);
                }
                tempGrid.gameObject.SetActive(true);
                boxItems.Add(tempGrid.GetComponentInChildren<ToolBoxItem>());
            }
            for (int i = 0; i < boxItems.Count; i++)
            {
                for (int j = 0; j < delNames.Length; j++)
                {
                    // Matching is exact and case-sensitive against the ToolName given to
                    // SetItemData in the first loop.
                    if (boxItems[i].ItemName == delNames[j])
                    {
                        Destroy(boxItems[i].gameObject);
                    }
                }
            }
        }

    }
}
