// Part of the Unity engine stand-in (plain parts, audio and animation): sound sources, clips and
// animators keep their settings and state; nothing is heard or animated. A sound that is not
// looping counts as playing for its clip's length, so code that waits for a sound to end goes on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        bool playing;
        float endTime;

        public bool isPlaying
        {
            get { return playing && clip != null && isActiveAndEnabled && (loop || Time.time < endTime); }
        }
        public void Play()
        {
            playing = true;
            endTime = Time.time + (clip != null ? clip.length : 0f);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public bool enabled;
    }

    // Its states are the clips added to it (the host adds them in place of the inspector list).
    public class Animation : Behaviour, IEnumerable
    {
        public List<AnimationState> states = new List<AnimationState>();
        public string playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, clip = clip });
        }
        public bool Play(string animation)
        {
            AnimationState st = states.Find(s => s.name == animation);
            if (st == null) return false;
            foreach (AnimationState s in states) s.enabled = s == st;
            playing = animation;
            return true;
        }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    // Parameters are kept by name; no state machine runs.
    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }
}
