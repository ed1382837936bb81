// Stand-in for the Unity engine, which can't run here: the legacy Animation component and the
// Animator, which play clips by name for their length and send the Animator's animation events.
// Nothing is drawn, so no clip moves anything.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length;
        public WrapMode wrapMode;

        /// <summary>
        /// The event calls its function on the object's scripts when the clip passes its time.
        /// </summary>
        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }

        /// <summary>
        /// Not part of Unity's API: the clip that the host makes in place of an imported one.
        /// </summary>
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
        {
            this.name = name;
            this.length = length;
            this.wrapMode = wrapMode;
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;

        public float time;
        public float speed = 1;
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] private Dictionary<string, AnimationState> states;
        [NonSerialized] private AnimationState current;
        [NonSerialized] private readonly Queue<AnimationState> queued = new Queue<AnimationState>();

        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
            states = null;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = State(name);
            return state == null ? null : state.clip;
        }

        public AnimationState this[string name] { get { return State(name); } }

        public IEnumerator GetEnumerator() { return States().Values.GetEnumerator(); }

        public bool Play(string name)
        {
            AnimationState state = State(name);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            Stop();
            state.time = 0;
            state.playing = true;
            current = state;
            return true;
        }

        public void CrossFade(string name, float fadeLength = 0.3f)
        {
            Play(name);
        }

        /// <summary>
        /// The clip starts when the one playing ends; at once when none plays.
        /// </summary>
        public AnimationState CrossFadeQueued(string name, float fadeLength = 0.3f)
        {
            if (current == null || !current.playing)
            {
                Play(name);
            }
            else if (State(name) != null)
            {
                queued.Enqueue(State(name));
            }
            return State(name);
        }

        public void Stop()
        {
            foreach (AnimationState state in States().Values)
            {
                state.playing = false;
                state.time = 0;
            }
            queued.Clear();
            current = null;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = State(name);
            return state != null && state.playing;
        }

        private AnimationState State(string name)
        {
            AnimationState state;
            return States().TryGetValue(name, out state) ? state : null;
        }

        private Dictionary<string, AnimationState> States()
        {
            if (states == null)
            {
                states = new Dictionary<string, AnimationState>();
                foreach (AnimationClip clip in clips)
                {
                    AnimationState state = new AnimationState();
                    state.clip = clip;
                    states[clip.name] = state;
                }
            }
            return states;
        }

        /// <summary>
        /// The playing states advance by deltaTime times their speed; one that does not loop ends
        /// after its length, and the next queued one starts.
        /// </summary>
        internal override void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (AnimationState state in States().Values)
            {
                if (!state.playing)
                {
                    continue;
                }
                float before = state.time;
                state.time += deltaTime * state.speed;
                foreach (AnimationEvent evt in state.clip.events)
                {
                    if (before <= evt.time && evt.time < state.time)
                    {
                        gameObject.SendMessage(evt.functionName, evt.intParameter);
                    }
                }
                WrapMode mode = state.clip.wrapMode == WrapMode.Default ? wrapMode : state.clip.wrapMode;
                if (mode != WrapMode.Loop && (state.time >= state.length || state.time < 0))
                {
                    state.playing = false;
                }
            }
            if (current != null && !current.playing && queued.Count > 0)
            {
                AnimationState next = queued.Dequeue();
                next.time = 0;
                next.playing = true;
                current = next;
            }
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private Dictionary<string, Tuple<float, string[]>> clips = new Dictionary<string, Tuple<float, string[]>>();
        [NonSerialized] private string playing;
        [NonSerialized] private float playedTime;

        /// <summary>
        /// Not part of Unity's API: the clip that the trigger plays, its length, and the animation
        /// events at its end.
        /// </summary>
        public void AddTrigger(string trigger, float length, params string[] events)
        {
            clips[trigger] = Tuple.Create(length, events);
        }

        /// <summary>
        /// Starts the trigger's clip, which ends the one playing without its events.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (clips.ContainsKey(name))
            {
                playing = name;
                playedTime = 0;
            }
        }

        public void ResetTrigger(string name)
        {
        }

        /// <summary>
        /// Not part of Unity's API: the trigger whose clip plays or played last.
        /// </summary>
        public string state { get { return playing; } }

        internal override void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (playing == null || playedTime < 0)
            {
                return;
            }
            playedTime += deltaTime;
            Tuple<float, string[]> clip = clips[playing];
            if (playedTime >= clip.Item1)
            {
                playedTime = -1;
                foreach (string animationEvent in clip.Item2)
                {
                    gameObject.SendMessage(animationEvent);
                }
            }
        }
    }
}
