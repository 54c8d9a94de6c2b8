// Stand-in for Cysharp UniTask: awaitables completed from the frame loop (Delay on the game clock); continuations run inline on the main loop.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>The completion source behind a UniTask: a result or an error, and the continuations waiting for it.</summary>
    internal sealed class Promise<T>
    {
        Action continuations;
        T result; ExceptionDispatchInfo error;
        public bool IsCompleted { get; private set; }
        internal IAsyncStateMachine machine; // boxed state machine of the async method that completes this promise

        public void SetResult(T value) { if (IsCompleted) return; result = value; Finish(); }
        public void SetException(Exception e) { if (IsCompleted) return; error = ExceptionDispatchInfo.Capture(e); Finish(); }
        void Finish()
        {
            IsCompleted = true;
            var k = continuations; continuations = null;
            k?.Invoke();
        }
        public void OnCompleted(Action k) { if (IsCompleted) k(); else continuations += k; }
        public T GetResult() { error?.Throw(); return result; }
    }

    /// <summary>Frame-loop waits: each check runs after the frame's Updates until it reports done.</summary>
    internal static class FrameWaits
    {
        static readonly List<Func<bool>> waits = new List<Func<bool>>();
        static FrameWaits() { EngineLoop.Updated += Tick; }
        public static void Add(Func<bool> done) => waits.Add(done);
        static void Tick()
        {
            foreach (var w in waits.ToArray())
            {
                bool done;
                try { done = w(); } catch (Exception e) { done = true; Debug.LogException(e); }
                if (done) waits.Remove(w);
            }
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Promise<bool> promise; // null: already completed
        internal UniTask(Promise<bool> p) { promise = p; }
        public static UniTask CompletedTask => default;

        /// <summary>Completes once the game clock has moved by delay (unscaled time if ignoreTimeScale).</summary>
        public static UniTask Delay(TimeSpan delay, bool ignoreTimeScale = false)
        {
            var p = new Promise<bool>();
            float Clock() => ignoreTimeScale ? Time.unscaledTime : Time.time;
            var due = Clock() + (float)delay.TotalSeconds;
            FrameWaits.Add(() => { if (Clock() + 1e-5f < due) return false; p.SetResult(true); return true; });
            return new UniTask(p);
        }

        public Awaiter GetAwaiter() => new Awaiter(promise);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise<bool> p;
            internal Awaiter(Promise<bool> p) { this.p = p; }
            public bool IsCompleted => p == null || p.IsCompleted;
            public void GetResult() => p?.GetResult();
            public void OnCompleted(Action continuation) { if (p == null) continuation(); else p.OnCompleted(continuation); }
            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Promise<T> promise;
        internal UniTask(Promise<T> p) { promise = p; }
        public Awaiter GetAwaiter() => new Awaiter(promise);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise<T> p;
            internal Awaiter(Promise<T> p) { this.p = p; }
            public bool IsCompleted => p.IsCompleted;
            public T GetResult() => p.GetResult();
            public void OnCompleted(Action continuation) => p.OnCompleted(continuation);
            public void UnsafeOnCompleted(Action continuation) => p.OnCompleted(continuation);
        }
    }

    /// <summary>Fire-and-forget async method result: an exception is logged, not thrown.</summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid { }

    /// <summary>Shared logic of the builders: the state machine is boxed once (kept on the promise, which all copies share).</summary>
    internal static class BuilderCore
    {
        public static void Await<TAwaiter, TStateMachine, T>(Promise<T> p, ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (p.machine == null) p.machine = stateMachine;
            awaiter.OnCompleted(p.machine.MoveNext);
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        Promise<bool> promise;
        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { promise = new Promise<bool>() };
        public UniTask Task => new UniTask(promise);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => promise.SetResult(true);
        public void SetException(Exception exception) => promise.SetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => BuilderCore.Await(promise, ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => BuilderCore.Await(promise, ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        Promise<T> promise;
        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { promise = new Promise<T>() };
        public UniTask<T> Task => new UniTask<T>(promise);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult(T result) => promise.SetResult(result);
        public void SetException(Exception exception) => promise.SetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => BuilderCore.Await(promise, ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => BuilderCore.Await(promise, ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        Promise<bool> promise;
        public static AsyncUniTaskVoidMethodBuilder Create() => new AsyncUniTaskVoidMethodBuilder { promise = new Promise<bool>() };
        public UniTaskVoid Task => default;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => promise.SetResult(true);
        public void SetException(Exception exception) => Debug.LogException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => BuilderCore.Await(promise, ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => BuilderCore.Await(promise, ref awaiter, ref stateMachine);
    }

    public static class UnityAsyncExtensions
    {
        /// <summary>await on an engine AsyncOperation (e.g. UnityWebRequest.SendWebRequest()): resumes on the frame loop once isDone.</summary>
        public static UniTask.Awaiter GetAwaiter(this AsyncOperation operation)
        {
            if (operation.isDone) return UniTask.CompletedTask.GetAwaiter();
            var p = new Promise<bool>();
            FrameWaits.Add(() => { if (!operation.isDone) return false; p.SetResult(true); return true; });
            return new UniTask(p).GetAwaiter();
        }
    }
}
