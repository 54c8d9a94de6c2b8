using GameFramework.Event;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;
using ProcedureOwner = GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager>;

namespace RepairMachine
{
    /// <summary>
    /// 切换场景流程：显示加载界面，加载考试场景（场景表中配置项 Scene.Main 的场景），完成后进入主流程。
    /// </summary>
    public class ProcedureChangeScene : ProcedureBase
    {
        private const string MainSceneConfigName = "Scene.Main";

        private bool m_IsChangeSceneComplete;
        private int? m_LoaddingFormSerialId;

        protected override void OnEnter(ProcedureOwner procedureOwner)
        {
            base.OnEnter(procedureOwner);

            m_IsChangeSceneComplete = false;
            GameEntry.Event.Subscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            GameEntry.Event.Subscribe(LoadSceneFailureEventArgs.EventId, OnLoadSceneFailure);

            m_LoaddingFormSerialId = GameEntry.UI.OpenUIForm(UIFormId.LoaddingForm, this);

            int sceneId = GameEntry.Config.GetInt(MainSceneConfigName);
            DRScene drScene = GameEntry.DataTable.GetDataTable<DRScene>().GetDataRow(sceneId);
            if (drScene == null)
            {
                Log.Error("Can not load scene '{0}' from data table.", sceneId);
                return;
            }

            GameEntry.Scene.LoadScene(GlobalUtility.AssetURLUtility.GetSceneAsset(drScene.AssetName), Constant.AssetPriority.SceneAsset, this);
        }

        protected override void OnLeave(ProcedureOwner procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(LoadSceneSuccessEventArgs.EventId, OnLoadSceneSuccess);
            GameEntry.Event.Unsubscribe(LoadSceneFailureEventArgs.EventId, OnLoadSceneFailure);

            if (!isShutdown && m_LoaddingFormSerialId.HasValue && GameEntry.UI.HasUIForm(m_LoaddingFormSerialId.Value))
            {
                GameEntry.UI.CloseUIForm(m_LoaddingFormSerialId.Value);
            }

            m_LoaddingFormSerialId = null;
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(ProcedureOwner procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            if (m_IsChangeSceneComplete)
            {
                ChangeState<ProcedureMain>(procedureOwner);
            }
        }

        private void OnLoadSceneSuccess(object sender, GameEventArgs e)
        {
            LoadSceneSuccessEventArgs ne = (LoadSceneSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            Log.Info("Load scene '{0}' OK.", ne.SceneAssetName);
            m_IsChangeSceneComplete = true;
        }

        private void OnLoadSceneFailure(object sender, GameEventArgs e)
        {
            LoadSceneFailureEventArgs ne = (LoadSceneFailureEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            Log.Error("Load scene '{0}' failure, error message '{1}'.", ne.SceneAssetName, ne.ErrorMessage);
        }
    }
}
