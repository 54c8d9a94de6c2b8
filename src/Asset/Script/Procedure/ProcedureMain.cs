using GameFramework.Procedure;
using ProcedureOwner = GameFramework.Fsm.IFsm<GameFramework.Procedure.IProcedureManager>;

namespace RepairMachine
{
    /// <summary>
    /// 考试主流程：打开考生信息、任务提示、提示、工具箱、背包界面，显示角色，开启鼠标射线，从考生已完成的题目处开始任务。
    /// </summary>
    public class ProcedureMain : ProcedureBase
    {
        protected override void OnEnter(ProcedureOwner procedureOwner)
        {
            base.OnEnter(procedureOwner);

            GameEntry.UI.OpenUIForm(UIFormId.UserInfoForm, this);
            GameEntry.UI.OpenUIForm(UIFormId.TaskNoteForm, this);
            GameEntry.UI.OpenUIForm(UIFormId.TipForm, this);
            GameEntry.UI.OpenUIForm(UIFormId.ToolboxForm, this);
            GameEntry.UI.OpenUIForm(UIFormId.BackpackForm, this);

            GameEntry.Entity.ShowPlayerEntity(new PlayerData(GameEntry.Entity.GenerateSerialId(), (int)EntityID.Player));

            GameEntry.Ray.canRay = true;
            GameEntry.Task.Init(GameEntry.User.UserInfo.qNum);
        }

        protected override void OnLeave(ProcedureOwner procedureOwner, bool isShutdown)
        {
            GameEntry.Ray.canRay = false;
            base.OnLeave(procedureOwner, isShutdown);
        }
    }
}
