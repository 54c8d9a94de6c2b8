// Stand-in for UniRx's reactive types (Unit, Subject, disposables, ReactiveProperty, ReactiveCollection, MessageBroker).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UniRx
{
    [Serializable]
    public readonly struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = new Anonymous(null);
        public static IDisposable Create(Action dispose) => new Anonymous(dispose);
        sealed class Anonymous : IDisposable
        {
            Action dispose;
            public Anonymous(Action d) { dispose = d; }
            public void Dispose() { var d = dispose; dispose = null; d?.Invoke(); }
        }
    }

    /// <summary>A bag of disposables: Clear disposes them and stays usable; Dispose disposes them and what is added later.</summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public bool IsDisposed { get; private set; }
        public CompositeDisposable() { }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(IDisposable item) { if (item == null) return; if (IsDisposed) item.Dispose(); else items.Add(item); }
        public bool Remove(IDisposable item) { var r = items.Remove(item); if (r) item.Dispose(); return r; }
        public void Clear() { var a = items.ToArray(); items.Clear(); foreach (var d in a) d.Dispose(); }
        public void Dispose() { IsDisposed = true; Clear(); }
        public bool Contains(IDisposable item) => items.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => items.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Holds one disposable; setting another disposes the previous one.</summary>
    public sealed class SerialDisposable : IDisposable
    {
        IDisposable current;
        public bool IsDisposed { get; private set; }
        public IDisposable Disposable
        {
            get => current;
            set
            {
                if (IsDisposed) { value?.Dispose(); return; }
                var old = current; current = value; old?.Dispose();
            }
        }
        public void Dispose() { IsDisposed = true; var old = current; current = null; old?.Dispose(); }
    }

    public interface ISubject<TSource, TResult> : IObserver<TSource>, IObservable<TResult> { }
    public interface ISubject<T> : ISubject<T, T> { }

    /// <summary>Hot stream: OnNext goes to the observers subscribed at that moment; after OnCompleted/OnError new subscribers get the end at once.</summary>
    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        IObserver<T>[] observers = Array.Empty<IObserver<T>>();
        bool stopped; Exception error;
        public void OnNext(T value) { if (stopped) return; foreach (var o in observers) o.OnNext(value); }
        public void OnError(Exception e)
        {
            if (stopped) return;
            stopped = true; error = e ?? throw new ArgumentNullException(nameof(e));
            var os = observers; observers = Array.Empty<IObserver<T>>();
            foreach (var o in os) o.OnError(e);
        }
        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            var os = observers; observers = Array.Empty<IObserver<T>>();
            foreach (var o in os) o.OnCompleted();
        }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));
            if (stopped) { if (error != null) observer.OnError(error); else observer.OnCompleted(); return Disposable.Empty; }
            observers = observers.Append(observer).ToArray();
            return Disposable.Create(() =>
            {
                var i = Array.IndexOf(observers, observer);
                if (i >= 0) observers = observers.Where((_, k) => k != i).ToArray();
            });
        }
        public void Dispose() { stopped = true; observers = Array.Empty<IObserver<T>>(); }
    }

    public interface IReactiveProperty<T> : IObservable<T>
    {
        T Value { get; set; }
    }

    /// <summary>A value that notifies on change; a subscriber first receives the current value. ToString gives the value.
    /// In a view (JSON) it is written as its plain value.</summary>
    [Serializable, JsonConverter(typeof(ReactivePropertyJsonConverter))]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        [UnityEngine.SerializeField] T value;
        [NonSerialized] readonly Subject<T> subject = new Subject<T>();
        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { value = initialValue; }
        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                subject.OnNext(value);
            }
        }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            var d = subject.Subscribe(observer);
            observer.OnNext(value);
            return d;
        }
        public void Dispose() => subject.OnCompleted();
        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    [Serializable] public class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int v) : base(v) { } }
    [Serializable] public class FloatReactiveProperty : ReactiveProperty<float> { public FloatReactiveProperty() { } }
    [Serializable] public class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty() { } }
    [Serializable] public class StringReactiveProperty : ReactiveProperty<string> { public StringReactiveProperty() { } }

    /// <summary>Reads a reactive property from its plain JSON value (or {"value": ...}), writes it as its value.</summary>
    public sealed class ReactivePropertyJsonConverter : JsonConverter
    {
        static Type ValueType(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ReactiveProperty<>)) return t.GetGenericArguments()[0];
            return null;
        }
        public override bool CanConvert(Type objectType) => ValueType(objectType) != null;
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Object && token["value"] != null) token = token["value"];
            var target = existingValue ?? Activator.CreateInstance(objectType);
            objectType.GetProperty("Value").SetValue(target, token.ToObject(ValueType(objectType), serializer));
            return target;
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            => serializer.Serialize(writer, value?.GetType().GetProperty("Value").GetValue(value));
    }

    public readonly struct CollectionAddEvent<T>
    {
        public int Index { get; }
        public T Value { get; }
        public CollectionAddEvent(int index, T value) { Index = index; Value = value; }
        public override string ToString() => $"Index:{Index} Value:{Value}";
    }

    public readonly struct CollectionRemoveEvent<T>
    {
        public int Index { get; }
        public T Value { get; }
        public CollectionRemoveEvent(int index, T value) { Index = index; Value = value; }
        public override string ToString() => $"Index:{Index} Value:{Value}";
    }

    /// <summary>A list that reports adds, removes and count changes.</summary>
    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IDisposable
    {
        [NonSerialized] readonly Subject<CollectionAddEvent<T>> add = new Subject<CollectionAddEvent<T>>();
        [NonSerialized] readonly Subject<CollectionRemoveEvent<T>> remove = new Subject<CollectionRemoveEvent<T>>();
        [NonSerialized] readonly Subject<int> count = new Subject<int>();
        public ReactiveCollection() { }
        public ReactiveCollection(IEnumerable<T> items) { foreach (var i in items) Items.Add(i); }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            add.OnNext(new CollectionAddEvent<T>(index, item));
            count.OnNext(Count);
        }
        protected override void RemoveItem(int index)
        {
            var old = this[index];
            base.RemoveItem(index);
            remove.OnNext(new CollectionRemoveEvent<T>(index, old));
            count.OnNext(Count);
        }
        protected override void ClearItems()
        {
            var before = Count;
            base.ClearItems();
            if (before > 0) count.OnNext(Count);
        }
        public IObservable<CollectionAddEvent<T>> ObserveAdd() => add;
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => remove;
        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
            => notifyCurrentCount ? System.Reactive.Linq.Observable.StartWith(count, Count) : count;
        public void Dispose() { add.OnCompleted(); remove.OnCompleted(); count.OnCompleted(); }
    }

    public static class ReactiveCollectionExtensions
    {
        public static ReactiveCollection<T> ToReactiveCollection<T>(this IEnumerable<T> source) => new ReactiveCollection<T>(source);
    }

    public interface IMessagePublisher { void Publish<T>(T message); }
    public interface IMessageReceiver { IObservable<T> Receive<T>(); }
    public interface IMessageBroker : IMessagePublisher, IMessageReceiver { }

    /// <summary>In-memory pub/sub keyed by message type.</summary>
    public class MessageBroker : IMessageBroker, IDisposable
    {
        public static readonly IMessageBroker Default = new MessageBroker();
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();
        Subject<T> Get<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var s)) subjects[typeof(T)] = s = new Subject<T>();
            return (Subject<T>)s;
        }
        public void Publish<T>(T message) { if (subjects.TryGetValue(typeof(T), out var s)) ((Subject<T>)s).OnNext(message); }
        public IObservable<T> Receive<T>() => Get<T>();
        public void Dispose() { subjects.Clear(); }
    }
}
