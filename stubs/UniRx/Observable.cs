// Stand-in for UniRx's Observable factories and operators: hands on to System.Reactive; time operators on the game clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public enum FrameCountType { Update, FixedUpdate, EndOfFrame }

    /// <summary>Rx scheduler on the game clock: Now is Time.time; due actions run after the frame's Updates
    /// (EngineLoop.Updated), in due order.</summary>
    public sealed class FrameScheduler : IScheduler, ISchedulerPeriodic, IServiceProvider
    {
        public static readonly FrameScheduler Instance = new FrameScheduler();
        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        readonly List<Item> queue = new List<Item>();
        long seq, ticks;

        FrameScheduler() { EngineLoop.Updated += Tick; }

        /// <summary>Time.time rounded to 0.1 ms (so that float sums like 50 * 0.02 reach 1.0).</summary>
        public DateTimeOffset Now => Epoch + TimeSpan.FromTicks((long)Math.Round(Time.time * 1e4) * 1000);

        sealed class Item : IDisposable
        {
            public DateTimeOffset due; public long seq, tick; public TimeSpan period; public Action run; public bool cancelled; public IDisposable inner;
            public void Dispose() { cancelled = true; inner?.Dispose(); }
        }

        Item Add(DateTimeOffset due, TimeSpan period, Action<Item> body)
        {
            var it = new Item { due = due, period = period };
            it.run = () => body(it);
            lock (queue) { it.seq = seq++; queue.Add(it); }
            return it;
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);
        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            => Schedule(state, Now + (dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime), action);
        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
            => Add(dueTime, TimeSpan.Zero, it => it.inner = action(this, state));

        public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
        {
            var current = state;
            return Add(Now + period, period, it => current = action(current));
        }

        public object GetService(Type serviceType) => serviceType == typeof(ISchedulerPeriodic) ? this : null;

        void Tick()
        {
            var now = Now; var tick = ++ticks;
            while (true) // actions scheduled while running that are already due run in this frame too; a periodic one once a frame
            {
                Item[] due;
                lock (queue)
                {
                    queue.RemoveAll(i => i.cancelled);
                    due = queue.Where(i => i.due <= now && i.tick != tick).OrderBy(i => i.due).ThenBy(i => i.seq).ToArray();
                    foreach (var i in due) if (i.period <= TimeSpan.Zero) queue.Remove(i);
                }
                if (due.Length == 0) return;
                foreach (var it in due)
                {
                    if (it.cancelled) continue;
                    it.tick = tick;
                    if (it.period > TimeSpan.Zero) it.due += it.period;
                    try { it.run(); }
                    catch (Exception e) { it.cancelled = true; Debug.LogException(e); }
                }
            }
        }
    }

    public static class Observable
    {
        /// <summary>Frame counter, one value per frame after the frame's Updates, starting with the next frame.</summary>
        public static IObservable<long> EveryUpdate() => Rx.Create<long>(o =>
        {
            long n = 0; var startFrame = Time.frameCount;
            void Tick()
            {
                if (Time.frameCount == startFrame) return;
                try { o.OnNext(n++); } catch (Exception e) { EngineLoop.Updated -= Tick; Debug.LogException(e); }
            }
            EngineLoop.Updated += Tick;
            return () => EngineLoop.Updated -= Tick;
        });

        /// <summary>One Unit on the next frame (at its end for EndOfFrame), then completes.</summary>
        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update) => Rx.Create<Unit>(o =>
        {
            var startFrame = Time.frameCount;
            void Tick()
            {
                if (Time.frameCount == startFrame && frameCountType != FrameCountType.EndOfFrame) return;
                Unhook();
                try { o.OnNext(Unit.Default); o.OnCompleted(); } catch (Exception e) { Debug.LogException(e); }
            }
            void Unhook() { EngineLoop.Updated -= Tick; EngineLoop.LateUpdated -= Tick; }
            if (frameCountType == FrameCountType.EndOfFrame) EngineLoop.LateUpdated += Tick; else EngineLoop.Updated += Tick;
            return Unhook;
        });

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, FrameScheduler.Instance);
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, FrameScheduler.Instance);
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);
        public static IObservable<T> Empty<T>() => Rx.Empty<T>();
    }

    public static class ObservableExtensions
    {
        // The trailing optional parameter lets System.ObservableExtensions.Subscribe (System.Reactive, namespace System)
        // win without ambiguity where a file imports both System and UniRx; where only UniRx is imported these are used.
        public struct Tag { }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Tag _ = default)
            => System.ObservableExtensions.Subscribe(source, onNext);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted, Tag _ = default)
            => System.ObservableExtensions.Subscribe(source, onNext, onCompleted);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
        /// <summary>UniRx's First is a stream (Rx's FirstAsync): the first value, then completion.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.FirstAsync(source, predicate);
        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) => Rx.Merge(new[] { first }.Concat(seconds));
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, FrameScheduler.Instance);

        /// <summary>Passes a value, then ignores values for dueTime of game time.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Create<T>(o =>
        {
            DateTimeOffset? gateOpensAt = null;
            return source.Subscribe(System.Reactive.Observer.Create<T>(v =>
            {
                var now = FrameScheduler.Instance.Now;
                if (gateOpensAt.HasValue && now < gateOpensAt.Value) return;
                gateOpensAt = now + dueTime;
                o.OnNext(v);
            }, o.OnError, o.OnCompleted));
        });
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposes when the GameObject is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            if (!gameObject) { disposable.Dispose(); return disposable; }
            Triggers.ObservableDestroyTrigger.On(gameObject).AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            if (!component) { disposable.Dispose(); return disposable; }
            return disposable.AddTo(component.gameObject);
        }
    }
}
