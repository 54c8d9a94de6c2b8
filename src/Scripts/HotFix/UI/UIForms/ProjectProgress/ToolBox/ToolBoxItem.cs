/*
 * Holds one toolbox icon. Init must run before SetItemData, because Init caches the Image that
 * SetItemData assigns the sprite to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RepairMachine
{
    public class ToolBoxItem : MonoBehaviour
    {
        private Image itemImg;
        public string ItemName { get; private set; }

        public void Init()
        {
            itemImg = GetComponent<Image>();
        }

        public void SetItemData(Sprite sprite,string name)
        {
            itemImg.sprite = sprite;
            ItemName = name;
        }
    }
}
