// Stand-in for Unity: an Animator plays clips that the host gives it. A clip has a length,
// may loop, and has events at times: a method called by name on the object, or a child object
// set active or inactive (hitboxes). As Unity writes defaults, a state change puts the children
// that the old clip set back to their state in the scene or prefab, and an object activated
// again starts at the default state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object parameter;
        /// <summary>Name of a child object to set active (or inactive) instead of calling a method.</summary>
        public string child;
        public bool active;
    }

    public class AnimationClip
    {
        public float length;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> all = new List<Animator>();
        /// <summary>Host hook: the clips of each state.</summary>
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public string stateName;
        /// <summary>Host hook: the state that the Animator starts in when its object is activated.</summary>
        public string defaultState;
        float time;
        bool fresh;
        int version;
        internal Dictionary<string, bool> defaults;

        public Animator() { all.Add(this); }

        AnimationClip clip => stateName != null && clips.TryGetValue(stateName, out AnimationClip c) ? c : null;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            WriteDefaults();
            this.stateName = stateName;
            time = normalizedTime * (clip?.length ?? 0);
            fresh = true;
            version++;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { normalizedTime = clip == null || clip.length == 0 ? 0 : time / clip.length };

        /// <summary>On activation: the children's defaults are read the first time, then it starts again.</summary>
        internal void Restart()
        {
            if (defaults == null)
            {
                defaults = new Dictionary<string, bool>();
                foreach (AnimationClip c in clips.Values)
                    foreach (AnimationEvent e in c.events)
                        if (e.child != null && FindChild(transform, e.child) is Transform t) defaults[e.child] = t.gameObject.activeSelf;
            }
            Play(defaultState);
        }

        void WriteDefaults()
        {
            if (clip == null || defaults == null) return;
            foreach (AnimationEvent e in clip.events)
                if (e.child != null && defaults.TryGetValue(e.child, out bool active)) FindChild(transform, e.child)?.gameObject.SetActive(active);
        }

        internal void Advance(float dt)
        {
            AnimationClip c = clip;
            if (c == null) return;
            float from = fresh ? time - 1e-6f : time;
            fresh = false;
            time += dt;
            int v = version;
            while (true)
            {
                float end = c.loop ? Mathf.Clamp(time, 0, c.length) : time;
                foreach (AnimationEvent e in c.events.ToArray())
                {
                    if (e.time <= from || e.time > end) continue;
                    Fire(e);
                    if (v != version || !isActiveAndEnabled) return;
                }
                if (!c.loop || time < c.length || c.length <= 0)
                {
                    if (!c.loop) time = Mathf.Clamp(time, 0, c.length);
                    return;
                }
                time -= c.length;
                from = -1e-6f;
            }
        }

        void Fire(AnimationEvent e)
        {
            if (e.child == null)
            {
                Engine.SendMessage(gameObject, e.functionName, e.parameter);
                return;
            }
            Transform t = FindChild(transform, e.child);
            t?.gameObject.SetActive(e.active);
        }

        static Transform FindChild(Transform root, string name)
        {
            foreach (Transform c in root.children)
            {
                if (c.name == name) return c;
                Transform found = FindChild(c, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
