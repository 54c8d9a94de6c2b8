/*
 * A work-site grid cell that reports the name of its child item, and returns an empty string when
 * GetChildItem finds none.
 */
namespace RepairMachine
{
    using UnityEngine;
    public class WorkSiteGrid : GridBase
    {
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 获取子项的名称。
        /// </summary>
        /// <returns>返回子项的名称。如果没有子项，则返回空字符串。</returns>
        public string GetChildItemName()
        {
            Transform child = GetChildItem();
            if (child != null)
            {
                return child.name;
            }
            else
            {
                return "";
            }
        }


    }
}
