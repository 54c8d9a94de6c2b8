// Stand-in for UniRx's uGUI extensions: streams over the controls' UnityEvents (Toggle and Slider first give their current value).
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        static IObservable<Unit> FromEvent(UnityEvent e) => Rx.Create<Unit>(o =>
        {
            UnityAction h = () => o.OnNext(Unit.Default);
            e.AddListener(h);
            return () => e.RemoveListener(h);
        });

        static IObservable<T> FromEvent<T>(UnityEvent<T> e, Func<T> current = null) => Rx.Create<T>(o =>
        {
            UnityAction<T> h = o.OnNext;
            e.AddListener(h);
            if (current != null) o.OnNext(current());
            return () => e.RemoveListener(h);
        });

        public static IObservable<Unit> OnClickAsObservable(this Button button) => FromEvent(button.onClick);
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) => FromEvent(toggle.onValueChanged, () => toggle.isOn);
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) => FromEvent(slider.onValueChanged, () => slider.value);
        public static IObservable<string> OnEndEditAsObservable(this InputField inputField) => FromEvent(inputField.onEndEdit);
    }
}
