/*
 * A stand-in for the Unity engine (the engine itself is not rebuilt): sounds, animations and
 * sprites without any device. Clips and sprites are blank placeholders with a name (and a length);
 * a sound effect prints "sound: NAME" as it starts, and the screen shows whether music plays.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public bool loop;
        bool looping;
        double endTime;

        /// <summary>True while a clip started here has not run its length (or loops).</summary>
        public bool isPlaying => looping || Time.now < endTime;

        public void Play()
        {
            looping = loop && clip != null;
            endTime = clip != null ? Time.now + clip.length : 0;
        }

        public void Stop()
        {
            looping = false;
            endTime = 0;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            endTime = Math.Max(endTime, Time.now + clip.length);
            if (!mute) Player.Out.WriteLine("sound: " + clip.name);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Counts from 0 at Play to 1 when the clip has run its length.</summary>
        public float normalizedTime { get; }

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        /// <summary>The clips this animator can play, by name (what the engine's controller holds).</summary>
        public AnimationClip[] clips = new AnimationClip[0];
        string state;
        double startTime;

        public void Play(string stateName)
        {
            state = stateName;
            startTime = Time.now;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip clip = clips.FirstOrDefault(c => c.name == state);
            float length = clip != null ? clip.length : 0f;
            return new AnimatorStateInfo(state, length > 0f ? (float)((Time.now - startTime) / length) : 1f);
        }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float alpha) => this.alpha = alpha;

        public float GetAlpha() => alpha;
    }

    public class ParticleSystem : Component { }
}
