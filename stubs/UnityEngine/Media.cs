// Stand-in for the Unity engine's animation and sound: nothing is drawn or played; each call keeps
// its values and is reported as a line of what the player would see or hear.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
        internal readonly HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value)
        {
            flags[name] = value;
            Engine.Inform(this, $"{name} = {value}");
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Engine.Inform(this, "trigger " + name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
            Engine.Inform(this, "reset trigger " + name);
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            isPlaying = true;
            Engine.Inform(this, "plays " + clip + (delay > 0 ? FormattableString.Invariant($" after {delay} s") : ""));
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Inform(this, "stops");
        }
    }
}
