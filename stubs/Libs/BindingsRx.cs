// Stand-in for BindingsRx: binds a UI text to a UniRx reactive string (one way for Text, both ways for InputField).
using System;
using UniRx;
using UnityEngine.UI;
using BindingsRx.BindingTypes;

namespace BindingsRx.BindingTypes
{
    /// <summary>Direction of a binding; Default is one way for read-only controls, two way for editable ones.</summary>
    public enum BindingType { Default, OneWay, TwoWay }
}

namespace BindingsRx.Bindings
{
    public static class TextBindings
    {
        /// <summary>The text shows the property's value, now and whenever it changes.</summary>
        public static IDisposable BindTextTo(this Text input, IReactiveProperty<string> property, BindingType bindingType = BindingType.Default)
        {
            return property.Subscribe(new Observer<string>(v => { if (input) input.text = v ?? ""; }));
        }

        /// <summary>The field shows the property's value; unless OneWay, what is typed into the field goes back into the property.</summary>
        public static IDisposable BindTextTo(this InputField input, IReactiveProperty<string> property, BindingType bindingType = BindingType.Default)
        {
            var toControl = property.Subscribe(new Observer<string>(v => { if (input && input.text != (v ?? "")) input.text = v ?? ""; }));
            if (bindingType == BindingType.OneWay) return toControl;
            bool live = true;
            input.onValueChanged.AddListener(s => { if (live && property.Value != s) property.Value = s; });
            return new Disposer(() => { live = false; toControl.Dispose(); });
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) { this.next = next; }
            public void OnNext(T value) => next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        sealed class Disposer : IDisposable
        {
            Action action;
            public Disposer(Action action) { this.action = action; }
            public void Dispose() { action?.Invoke(); action = null; }
        }
    }
}
