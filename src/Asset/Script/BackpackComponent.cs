using UniRx;
using UnityEngine;
using UnityEngine.U2D;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 背包：工具箱提交进来的工具，以及手中拿着的工具。
    /// </summary>
    public class BackpackComponent : GameFrameworkComponent
    {
        /// <summary>工具图集（工具箱界面加载后设置）。</summary>
        public SpriteAtlas backSpriteAtlas;

        /// <summary>背包中的工具。</summary>
        public ReactiveCollection<DRToolBoxItem> BackpackItems { get; } = new ReactiveCollection<DRToolBoxItem>();

        /// <summary>背包中的工具数量。</summary>
        public int ItemCount
        {
            get
            {
                return BackpackItems.Count;
            }
        }

        /// <summary>手中拿着的工具，没有时为空。</summary>
        public DRToolBoxItem CurrentItem { get; private set; }

        /// <summary>
        /// 拿起背包中的工具（图片跟随鼠标）；再次点选同一工具则放回。
        /// </summary>
        public void SetItemData(DRToolBoxItem item)
        {
            if (item == null || item == CurrentItem)
            {
                CurrentItem = null;
                GameEntry.Event.Fire(this, TipShowEventArgs.Create(false, TipType.ToolImg));
                return;
            }

            CurrentItem = item;
            GameEntry.Event.Fire(this, TipShowEventArgs.Create(true, TipType.ToolImg, item));
        }

        /// <summary>
        /// 从工具图集取工具图片，图集未加载时返回空。
        /// </summary>
        public Sprite GetItemSprite(string spriteName)
        {
            if (backSpriteAtlas == null)
            {
                Log.Warning("Tool sprite atlas is not loaded, can not get sprite '{0}'.", spriteName);
                return null;
            }

            return backSpriteAtlas.GetSprite(spriteName);
        }
    }
}
