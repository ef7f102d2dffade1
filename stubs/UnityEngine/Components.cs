// Stands in for Unity's Canvas, CanvasGroup, Animator (keeps the bools set; no clips run),
// Animation, AudioSource and ParticleSystem (they record play and stop).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored and read back, unlike Unity, which only keeps parameters its
        /// controller defines and warns on others.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
    }

    public sealed class Animation : Behaviour
    {
        string playing;

        public bool isPlaying { get { return playing != null; } }
        /// <summary>
        /// Always returns true, unlike Unity, which returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop(string name) { if (playing == name) playing = null; }
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
