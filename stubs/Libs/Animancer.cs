// Stand-in for Animancer: plays AnimationClips on a character; a state per clip whose time runs on the game clock (nothing is posed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animancer
{
    /// <summary>How a cross-fade's duration is read (only FixedSpeed is called).</summary>
    public enum FadeMode { FixedSpeed, FixedDuration, FromStart, NormalizedSpeed, NormalizedDuration, NormalizedFromStart }

    /// <summary>A clip being played: speed, time (seconds played) and weight.</summary>
    public class AnimancerState
    {
        public float Speed { get; set; } = 1f;
        public float Time { get; set; }
        public float Weight { get; internal set; }

        public AnimancerState(AnimationClip clip) { }
    }

    public class AnimancerComponent : MonoBehaviour
    {
        readonly Dictionary<AnimationClip, AnimancerState> states = new Dictionary<AnimationClip, AnimancerState>();
        [NonSerialized] AnimancerState fadingOut;
        [NonSerialized] float fadeSpeed;

        [field: NonSerialized] public AnimancerState CurrentState { get; private set; }

        /// <summary>Cross-fades to the clip's state over fadeDuration seconds; playing the current clip again keeps its time.</summary>
        public AnimancerState Play(AnimationClip clip, float fadeDuration, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (clip == null) throw new ArgumentNullException(nameof(clip));
            if (!states.TryGetValue(clip, out var state)) states[clip] = state = new AnimancerState(clip);
            if (state == CurrentState) return state;
            if (mode == FadeMode.FromStart || mode == FadeMode.NormalizedFromStart) state.Time = 0f;
            fadingOut = CurrentState;
            CurrentState = state;
            fadeSpeed = fadeDuration > 0 ? 1f / fadeDuration : float.PositiveInfinity;
            if (float.IsPositiveInfinity(fadeSpeed)) { state.Weight = 1f; if (fadingOut != null) fadingOut.Weight = 0f; fadingOut = null; }
            return state;
        }

        void Update()
        {
            var s = CurrentState;
            if (s == null) return;
            float dt = UnityEngine.Time.deltaTime;
            s.Weight = Mathf.Min(1f, s.Weight + fadeSpeed * dt);
            if (fadingOut != null)
            {
                fadingOut.Weight = Mathf.Max(0f, fadingOut.Weight - fadeSpeed * dt);
                if (fadingOut.Weight <= 0f) fadingOut = null;
            }
            s.Time += dt * s.Speed;
        }
    }
}
