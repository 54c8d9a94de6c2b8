/*
 * Shows the backpack contents in a recycling scroll list. On init it sizes the list to the
 * backpack's item count and registers a callback that binds each visible row. It then resizes and
 * redraws the list whenever the backpack collection's count changes. Clicking a row passes that
 * row's table data back to the backpack.
 */
using SuperScrollView;
using System.Linq;
using UnityEngine;
using UniRx;

namespace RepairMachine
{
    public class BackpackForm : MUIFormLogic
    {
        public LoopListView2 loopListView2;
        public GameObject itemprefab;


        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            loopListView2.InitListView(GameEntry.Backpack.ItemCount, OnGetItemByIndex);
            // AddTo ties this subscription to the form's lifetime, and only count changes trigger
            // it, so edits that keep the count the same do not redraw the list.
            GameEntry.Backpack.BackpackItems.ObserveCountChanged().Subscribe(_ =>
            {
                loopListView2.SetListItemCount(GameEntry.Backpack.BackpackItems.Count(), true);
                loopListView2.RefreshAllShownItem();
            }).AddTo(this);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }


        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
        }

        LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView2, int index)
        {
            LoopListViewItem2 item = listView2.NewListViewItem("ToolboxGrid");
            ToolboxGrid itemScript = item.GetComponent<ToolboxGrid>();
            // Rows are reused by the list, so the click subscription is attached only the first
            // time a given row object comes through here. The handler reads drToolBoxItem at click
            // time, so it follows whatever data the row was last bound to.
            if (item.IsInitHandlerCalled == false)
            {
                item.IsInitHandlerCalled = true;
                itemScript.InitAndOnClickEvent().Subscribe(_ =>
                {
                    GameEntry.Backpack.SetItemData(itemScript.drToolBoxItem);
                });
            }
            var sprite = GameEntry.Backpack.GetItemSprite(GameEntry.Backpack.BackpackItems[index].SpriteName);
            itemScript.SetItemData(GameEntry.Backpack.BackpackItems[index], sprite,true);
            return item;
        }
    }
}
