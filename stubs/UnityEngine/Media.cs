// Stand-in for the Unity engine's cameras, legacy animation, sound and IMGUI: nothing is drawn or
// heard; each keeps the values the game's scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public int cullingMask = -1;
        public float fieldOfView = 60f;

        /// <summary>The camera of the active object tagged MainCamera.</summary>
        public static Camera mainCamera
        {
            get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g ? g.camera : null; }
        }

        /// <summary>A plain perspective projection onto the screen, in pixels from the bottom left.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float f = Screen.height * 0.5f / MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Screen.width * 0.5f + p.x / p.z * f, Screen.height * 0.5f + p.y / p.z * f, p.z);
        }
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1f;
        public float length;
        internal bool playing;
        internal (float time, string function)[] events;
    }

    /// <summary>Legacy animation: named clips of a length, with events sent to the object.</summary>
    public class Animation : Component
    {
        [NonSerialized] Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

        /// <summary>For the host that builds the scene: a clip and its events (time, method name).</summary>
        public void AddClip(string name, float length, params (float time, string function)[] events)
        {
            clips[name] = new AnimationState { length = length, events = events.OrderBy(e => e.time).ToArray() };
        }

        public AnimationState this[string name] { get { return clips[name]; } }

        /// <summary>Stops the other clips; a clip already playing goes on from where it is.</summary>
        public bool Play(string name)
        {
            foreach (var other in clips.Where(c => c.Key != name && c.Value.playing)) Stop(other.Key);
            clips[name].playing = true;
            return true;
        }

        /// <summary>Stops and rewinds.</summary>
        public void Stop(string name)
        {
            clips[name].playing = false;
            clips[name].time = 0;
        }

        public bool IsPlaying(string name) { return clips[name].playing; }

        /// <summary>
        /// Moves each playing clip by speed x dt. Events fire when passed playing forward. A clip at
        /// its end (or 0 backward) that still has a speed after its events stops and rewinds; at
        /// speed 0 it stays playing, held there.
        /// </summary>
        internal void Step(float dt)
        {
            foreach (var state in clips.Values.ToList())
            {
                if (!state.playing) continue;
                float old = state.time;
                state.time = Math.Clamp(state.time + state.speed * dt, 0f, state.length);
                if (state.speed > 0)
                    foreach (var e in state.events)
                        if (e.time > old && e.time <= state.time) gameObject.SendMessage(e.function);
                if (state.playing && (state.speed > 0 && state.time >= state.length || state.speed < 0 && state.time <= 0))
                {
                    state.playing = false;
                    state.time = 0;
                }
            }
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public static class GUI
    {
        /// <summary>Draws nothing: there is no screen.</summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
