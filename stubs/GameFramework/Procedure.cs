// Stand-in for GameFramework FSM / procedures and UnityGameFramework.Runtime ProcedureComponent (not served; plain stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class { }

    /// <summary>A state of an FSM owned by T.</summary>
    public abstract class FsmState<T> where T : class
    {
        protected virtual void OnInit(IFsm<T> fsm) { }
        protected virtual void OnEnter(IFsm<T> fsm) { }
        protected virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) { }
        protected virtual void OnLeave(IFsm<T> fsm, bool isShutdown) { }
        protected virtual void OnDestroy(IFsm<T> fsm) { }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T> => ChangeState(fsm, typeof(TState));
        protected void ChangeState(IFsm<T> fsm, Type stateType)
        {
            if (!(fsm is Fsm<T> f)) throw new GameFrameworkException("FSM is invalid.");
            f.ChangeState(stateType);
        }

        internal void FwInit(IFsm<T> fsm) => OnInit(fsm);
        internal void FwEnter(IFsm<T> fsm) => OnEnter(fsm);
        internal void FwUpdate(IFsm<T> fsm, float e, float r) => OnUpdate(fsm, e, r);
        internal void FwLeave(IFsm<T> fsm, bool s) => OnLeave(fsm, s);
        internal void FwDestroy(IFsm<T> fsm) => OnDestroy(fsm);
    }

    internal sealed class Fsm<T> : IFsm<T> where T : class
    {
        readonly List<FsmState<T>> m_States;

        public Fsm(string name, T owner, IEnumerable<FsmState<T>> states)
        {
            Name = name ?? string.Empty; Owner = owner ?? throw new GameFrameworkException("FSM owner is invalid.");
            m_States = states.ToList();
            if (m_States.Count == 0) throw new GameFrameworkException("FSM states is invalid.");
            foreach (var s in m_States) s.FwInit(this);
        }

        public string Name { get; }
        public string FullName => typeof(T).FullName + (Name.Length > 0 ? "." + Name : "");
        public T Owner { get; }
        public bool IsRunning => CurrentState != null;
        public FsmState<T> CurrentState { get; private set; }
        public float CurrentStateTime { get; private set; }

        public void Start(Type stateType)
        {
            if (IsRunning) throw new GameFrameworkException("FSM is running, can not start again.");
            var state = GetState(stateType) ?? throw new GameFrameworkException(Utility.Text.Format("FSM '{0}' can not start state '{1}' which is not exist.", FullName, stateType?.FullName));
            CurrentStateTime = 0f; CurrentState = state;
            state.FwEnter(this);
        }

        internal void ChangeState(Type stateType)
        {
            if (CurrentState == null) throw new GameFrameworkException("Current state is invalid.");
            var state = GetState(stateType) ?? throw new GameFrameworkException(Utility.Text.Format("FSM '{0}' can not change state to '{1}' which is not exist.", FullName, stateType?.FullName));
            CurrentState.FwLeave(this, false);
            CurrentStateTime = 0f; CurrentState = state;
            state.FwEnter(this);
        }

        public FsmState<T> GetState(Type stateType) => m_States.FirstOrDefault(s => s.GetType() == stateType);

        internal void Update(float elapse, float real)
        {
            if (CurrentState == null) return;
            CurrentStateTime += elapse;
            CurrentState.FwUpdate(this, elapse, real);
        }

        internal void Shutdown()
        {
            if (CurrentState != null) CurrentState.FwLeave(this, true);
            foreach (var s in m_States) s.FwDestroy(this);
            CurrentState = null;
        }
    }
}

namespace GameFramework.Procedure
{
    public interface IProcedureManager { }

    /// <summary>Base of the project's procedures (Launch, Login, ChangeScene, Main ...).</summary>
    public abstract class ProcedureBase : FsmState<IProcedureManager>
    {
    }

    internal sealed class ProcedureManager : IProcedureManager
    {
        internal Fsm<IProcedureManager> Fsm;
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>Runs the procedure FSM: the host sets the type names (as the inspector does); the entrance starts on the first Update.</summary>
    public sealed class ProcedureComponent : GameFrameworkComponent
    {
        /// <summary>Full names of the procedure types (inspector value).</summary>
        public string[] availableProcedureTypeNames = Array.Empty<string>();
        /// <summary>Full name of the procedure that starts (inspector value).</summary>
        public string entranceProcedureTypeName;

        readonly ProcedureManager m_Manager = new ProcedureManager();
        ProcedureBase m_Entrance;
        bool m_Started;

        void Start()
        {
            var procedures = new List<ProcedureBase>();
            foreach (var name in availableProcedureTypeNames ?? Array.Empty<string>())
            {
                var type = UIComponent.FindType(name);
                if (type == null || !typeof(ProcedureBase).IsAssignableFrom(type) || type.IsAbstract)
                { Log.Error("Can not find procedure type '{0}'.", name); continue; }
                var p = (ProcedureBase)Activator.CreateInstance(type, true);
                procedures.Add(p);
                if (type.FullName == entranceProcedureTypeName || type.Name == entranceProcedureTypeName) m_Entrance = p;
            }
            if (m_Entrance == null) { Log.Error("Entrance procedure '{0}' is invalid.", entranceProcedureTypeName); return; }
            m_Manager.Fsm = new Fsm<IProcedureManager>(string.Empty, m_Manager, procedures);
        }

        void Update()
        {
            var fsm = m_Manager.Fsm;
            if (fsm == null) return;
            // Like UGF (which waits for the end of the first frame), the entrance starts after every Start has run.
            if (!m_Started) { m_Started = true; fsm.Start(m_Entrance.GetType()); return; }
            fsm.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        void OnDestroy() => m_Manager.Fsm?.Shutdown();
    }
}
