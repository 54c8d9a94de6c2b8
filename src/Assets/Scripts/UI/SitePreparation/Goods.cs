/*
 * Holds an image and two parent transforms for a goods item; SetGoodTempParent is the only way the
 * temporary parent gets set from outside.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RepairMachine
{
    public class Goods : MUIFormLogic
    {
        /// <summary>
        /// 用于显示商品的 Image 组件。
        /// </summary>
        private Image goodsImg;
        /// <summary>
        /// 商品父对象的Transform
        /// </summary>
        private Transform goodParent;
        /// <summary>
        /// 用于临时存储商品对象的父级Transform。
        /// </summary>
        private Transform goodTempParent;

        private void Start()
        {

        }

        public void SetGoodTempParent(Transform transform)
        {
            // Stores the reference as given, so passing null clears it.
            goodTempParent = transform;
        }
    }
}
