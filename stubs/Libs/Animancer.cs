// Stand-in for Animancer: plays AnimationClips on a character, one state per clip (nothing is posed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animancer
{
    /// <summary>How a cross-fade's duration is read (only FixedSpeed is called).</summary>
    public enum FadeMode { FixedSpeed }

    /// <summary>A clip being played: its speed.</summary>
    public class AnimancerState
    {
        public float Speed { get; set; } = 1f;
    }

    public class AnimancerComponent : MonoBehaviour
    {
        readonly Dictionary<AnimationClip, AnimancerState> states = new Dictionary<AnimationClip, AnimancerState>();

        /// <summary>Plays the clip's state (the fade is not drawn); playing the same clip again gives the same state.</summary>
        public AnimancerState Play(AnimationClip clip, float fadeDuration, FadeMode mode = FadeMode.FixedSpeed)
        {
            if (clip == null) throw new ArgumentNullException(nameof(clip));
            // fadeDuration and mode are ignored here, whereas Animancer cross-fades over that
            // time.
            if (!states.TryGetValue(clip, out var state)) states[clip] = state = new AnimancerState();
            return state;
        }
    }
}
