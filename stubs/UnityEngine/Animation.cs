// Stand-in for Unity's animation (UnityEngine): Animator with a controller's states, and the legacy
// Animation component. A clip is a name, a length and what it animates. Not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; private set; }
        readonly Action<GameObject, float> sample;

        /// <summary>sample sets what the clip animates on an object at a normalized time 0..1.</summary>
        public AnimationClip(string name, float length, Action<GameObject, float> sample = null)
        {
            this.name = name;
            this.length = length;
            this.sample = sample;
        }

        internal void Sample(GameObject go, float time)
        {
            if (sample != null) sample(go, length > 0 ? Math.Min(time / length, 1f) : 1f);
        }
    }

    /// <summary>Its first clip is the default state; a parameter leads to the state it is mapped to.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; private set; }
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }

        /// <summary>Setting the parameter (trigger, or bool to true) goes to the state.</summary>
        public RuntimeAnimatorController On(string parameter, string state)
        {
            parameters[parameter] = state;
            return this;
        }

        internal AnimationClip State(string name) { return Array.Find(animationClips, c => c.name == name); }
        internal AnimationClip Target(string parameter) { return parameters.TryGetValue(parameter, out var s) ? State(s) : null; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public float normalizedTime { get; private set; }
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        AnimationClip state;
        float time;
        bool ended;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; OnActivated(); } }
        public float speed { get; set; } = 1;

        AnimationClip Default { get { return m_Controller != null && m_Controller.animationClips.Length > 0 ? m_Controller.animationClips[0] : null; } }

        internal override void OnActivated() { Go(Default, 0); }

        void Go(AnimationClip clip, float at)
        {
            if (clip == null) return;
            state = clip;
            time = at;
            ended = false;
        }

        public void SetTrigger(string name) { if (m_Controller != null) Go(m_Controller.Target(name), 0); }
        public void SetBool(string name, bool value) { if (value) SetTrigger(name); }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { if (m_Controller != null) Go(m_Controller.State(stateName), fixedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state?.name, state == null || state.length <= 0 ? 1 : time / state.length);
        }

        /// <summary>A state other than the default one goes back to the default when it has run.</summary>
        internal void Tick(float deltaTime)
        {
            if (state == null) return;
            if (ended) { Go(Default, 0); }
            time += deltaTime * speed;
            state.Sample(gameObject, time);
            ended = state != Default && time >= state.length;
        }
    }

    /// <summary>The legacy Animation component: plays a clip once.</summary>
    public class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        AnimationClip playing;
        float time;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public void AddClip(AnimationClip clip, string newName) { m_Clips.Add(clip); }

        public bool Play() { return Play(m_Clip != null ? m_Clip.name : null); }

        public bool Play(string animation)
        {
            playing = m_Clips.Find(c => c.name == animation) ?? (m_Clip != null && m_Clip.name == animation ? m_Clip : null);
            time = 0;
            return playing != null;
        }

        internal void Tick(float deltaTime)
        {
            if (playing == null) return;
            time += deltaTime;
            playing.Sample(gameObject, time);
            if (time >= playing.length) playing = null;
        }
    }
}
