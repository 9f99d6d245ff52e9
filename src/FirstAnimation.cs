using Animancer;
using UnityEngine;

namespace ValviTia.Anomalie
{
    /// <summary>
    /// Plays its clip at start, and again from the beginning on every retrigger.
    /// </summary>
    public class FirstAnimation : MonoBehaviour
    {
        [SerializeField]
        private AnimancerComponent animancerComponent;

        [SerializeField]
        private AnimationClip animationClip;

        void Start()
        {
            animancerComponent.Play(animationClip);
        }

        public void Retrigger()
        {
            animancerComponent.Play(animationClip).Time = 0f;
        }
    }
}
