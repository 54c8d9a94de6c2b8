/*
 * Loading-screen form logic: on open it takes the scene-change procedure from the user data and,
 * if there is one, makes the form fully visible; on close it disposes its serial disposable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using GameFramework.Localization;
using UniRx;

namespace RepairMachine
{
    /// <summary>
    /// 加载界面
    /// </summary>
    public class LoaddingForm : MUIFormLogic
    {
        public Image processSlider;
        private ProcedureChangeScene procedureChangeScene;
        private SerialDisposable disposable = new SerialDisposable();
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // A direct cast lets null through to the check below, but user data of any other type
            // throws before the warning is logged.
            procedureChangeScene = (ProcedureChangeScene)userData;

            if (procedureChangeScene == null)
            {
                Log.Warning("procedureChangeScene is invalid when open LoaddingForm.");
                return;
            }
            // Alpha is set only when the procedure is present, because a null procedure returns
            // early and leaves the alpha as it was.
            m_CanvasGroup.alpha = 1;

        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            base.OnClose(isShutdown, userData);
            // Disposing a SerialDisposable also disposes its current content and anything assigned
            // to it afterwards.
            disposable.Dispose();
        }

    }
}
