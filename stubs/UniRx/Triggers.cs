// Stand-in for UniRx.Triggers: components added on first use that turn MonoBehaviour messages and pointer events into streams.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    /// <summary>A trigger's streams complete when its GameObject is destroyed.</summary>
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        void OnDestroy() => RaiseOnCompletedOnDestroy();
        protected abstract void RaiseOnCompletedOnDestroy();

        internal static T On<T>(Component component) where T : ObservableTriggerBase
        {
            var go = component.gameObject;
            var t = go.GetComponent<T>();
            return t != null ? t : go.AddComponent<T>();
        }
    }

    /// <summary>Base of the triggers that push one kind of value into a subject.</summary>
    public abstract class ObservableSubjectTrigger<T> : ObservableTriggerBase
    {
        Subject<T> subject;
        protected void Raise(T value) => subject?.OnNext(value);
        public IObservable<T> AsObservable() => subject ??= new Subject<T>();
        protected override void RaiseOnCompletedOnDestroy() => subject?.OnCompleted();
    }

    public class ObservableUpdateTrigger : ObservableSubjectTrigger<Unit> { void Update() => Raise(Unit.Default); }
    public class ObservableFixedUpdateTrigger : ObservableSubjectTrigger<Unit> { void FixedUpdate() => Raise(Unit.Default); }
    public class ObservableLateUpdateTrigger : ObservableSubjectTrigger<Unit> { void LateUpdate() => Raise(Unit.Default); }

    public class ObservablePointerClickTrigger : ObservableSubjectTrigger<PointerEventData>, IPointerClickHandler
    { public void OnPointerClick(PointerEventData eventData) => Raise(eventData); }
    public class ObservablePointerDownTrigger : ObservableSubjectTrigger<PointerEventData>, IPointerDownHandler
    { public void OnPointerDown(PointerEventData eventData) => Raise(eventData); }
    public class ObservablePointerUpTrigger : ObservableSubjectTrigger<PointerEventData>, IPointerUpHandler
    { public void OnPointerUp(PointerEventData eventData) => Raise(eventData); }
    public class ObservablePointerEnterTrigger : ObservableSubjectTrigger<PointerEventData>, IPointerEnterHandler
    { public void OnPointerEnter(PointerEventData eventData) => Raise(eventData); }
    public class ObservablePointerExitTrigger : ObservableSubjectTrigger<PointerEventData>, IPointerExitHandler
    { public void OnPointerExit(PointerEventData eventData) => Raise(eventData); }
    public class ObservableBeginDragTrigger : ObservableSubjectTrigger<PointerEventData>, IBeginDragHandler
    { public void OnBeginDrag(PointerEventData eventData) => Raise(eventData); }
    public class ObservableDragTrigger : ObservableSubjectTrigger<PointerEventData>, IDragHandler
    { public void OnDrag(PointerEventData eventData) => Raise(eventData); }
    public class ObservableEndDragTrigger : ObservableSubjectTrigger<PointerEventData>, IEndDragHandler
    { public void OnEndDrag(PointerEventData eventData) => Raise(eventData); }

    /// <summary>Disposes what was added to it when its GameObject is destroyed. An inactive object never gets OnDestroy,
    /// so triggers that have not woken are checked after each frame.</summary>
    public class ObservableDestroyTrigger : ObservableTriggerBase
    {
        static readonly List<ObservableDestroyTrigger> sleeping = new List<ObservableDestroyTrigger>();
        static ObservableDestroyTrigger() { EngineLoop.LateUpdated += CheckSleeping; }

        bool awake, raised;
        readonly CompositeDisposable disposables = new CompositeDisposable();

        internal static ObservableDestroyTrigger On(GameObject go)
        {
            var t = go.GetComponent<ObservableDestroyTrigger>();
            if (t != null) return t;
            t = go.AddComponent<ObservableDestroyTrigger>();
            if (!t.awake) sleeping.Add(t);
            return t;
        }

        static void CheckSleeping()
        {
            foreach (var t in sleeping.ToArray())
            {
                if (t.awake) sleeping.Remove(t);
                else if (!t) { sleeping.Remove(t); t.RaiseOnCompletedOnDestroy(); }
            }
        }

        void Awake() => awake = true;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (raised) disposable.Dispose(); else disposables.Add(disposable);
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (raised) return;
            raised = true;
            disposables.Dispose();
        }
    }

    public static class ObservableTriggerExtensions
    {
        static IObservable<T> Get<TTrigger, T>(Component c) where TTrigger : ObservableSubjectTrigger<T>
            => c == null || c.gameObject == null ? Observable.Empty<T>() : ObservableTriggerBase.On<TTrigger>(c).AsObservable();

        public static IObservable<Unit> UpdateAsObservable(this Component component) => Get<ObservableUpdateTrigger, Unit>(component);
        public static IObservable<Unit> FixedUpdateAsObservable(this Component component) => Get<ObservableFixedUpdateTrigger, Unit>(component);
        public static IObservable<Unit> LateUpdateAsObservable(this Component component) => Get<ObservableLateUpdateTrigger, Unit>(component);

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component component) => Get<ObservablePointerClickTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component component) => Get<ObservablePointerDownTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component) => Get<ObservablePointerUpTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this Component component) => Get<ObservablePointerEnterTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnPointerExitAsObservable(this Component component) => Get<ObservablePointerExitTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnBeginDragAsObservable(this Component component) => Get<ObservableBeginDragTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnDragAsObservable(this Component component) => Get<ObservableDragTrigger, PointerEventData>(component);
        public static IObservable<PointerEventData> OnEndDragAsObservable(this Component component) => Get<ObservableEndDragTrigger, PointerEventData>(component);
    }
}
