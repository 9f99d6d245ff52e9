// Stand-in for the Animancer animation package: the component remembers the clip it plays.
using System.Collections.Generic;
using UnityEngine;

namespace Animancer
{
    /// <summary>
    /// Keeps one state per clip and treats the last clip played as the one playing; unlike
    /// Animancer, a state's Time never advances with frames.
    /// </summary>
    public class AnimancerComponent : MonoBehaviour
    {
        private readonly Dictionary<AnimationClip, AnimancerState> states = new();
        private AnimationClip playing;

        public AnimancerState Play(AnimationClip clip)
        {
            playing = clip;
            if (!states.TryGetValue(clip, out var state))
            {
                states[clip] = state = new AnimancerState { component = this, clip = clip };
            }
            return state;
        }

        public bool IsPlaying(AnimationClip clip) => playing == clip;
    }

    public class AnimancerState
    {
        internal AnimancerComponent component;
        internal AnimationClip clip;

        public float Speed = 1f;

        /// <summary>
        /// Seconds into the clip.
        /// </summary>
        public float Time;

        public void Play() => component.Play(clip);
    }
}
