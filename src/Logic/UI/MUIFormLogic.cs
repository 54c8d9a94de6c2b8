using UnityEngine;
using UnityGameFramework.Runtime;

namespace RepairMachine
{
    /// <summary>
    /// 项目界面基类：初始化时取得界面的 Canvas 与 CanvasGroup，并可关闭自身。
    /// </summary>
    public abstract class MUIFormLogic : UIFormLogic
    {
        protected Canvas m_CachedCanvas = null;
        protected CanvasGroup m_CanvasGroup = null;

        /// <summary>
        /// 关闭本界面。
        /// </summary>
        public void CloseSelf()
        {
            GameEntry.UI.CloseUIForm(UIForm);
        }

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            m_CachedCanvas = GetComponent<Canvas>();
            if (m_CachedCanvas == null)
            {
                m_CachedCanvas = gameObject.AddComponent<Canvas>();
            }

            m_CanvasGroup = GetComponent<CanvasGroup>();
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
    }
}
