using System;
using System.Collections.Generic;
using UnityEngine;


namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Global registry of AudioEffects by ID plus helpers that spawn temporary AudioSources. IDs
    /// start at 1 because 0 means unassigned.
    /// </summary>
    public static class AudioGod
    {
        private static int effectIndex = 1; //keeps track of what to name the next effect, note that we should start from 1, not 0.
        public static float sfxVolume = 1;
        public static Dictionary<int, AudioEffect> effectDict = new Dictionary<int, AudioEffect>();

        static AudioGod()
        {
            // Runs on first use of AudioGod and clears the registry at every scene end, so effects
            // from the old scene are dropped.
            Singleton<GameCore>.Instance.Register(GameEvent.T.SceneEnd, sceneEndListener);
        }

        public static void sceneEndListener(System.Object source, GameEvent message)
        {
            effectIndex = 1;
            effectDict = new Dictionary<int, AudioEffect>();
        }

        public static void SetSFXVolume(float effectVolume)
        {
            sfxVolume = effectVolume;
        }

        public static void registerEffect(AudioEffect effect)
        {
            effect.ID = effectIndex;
            effectIndex++;
        }

        public static void prepEffect(AudioEffect effect)
        {
            // An effect that woke earlier without an ID may have been given this one: the ID set
            // by hand keeps it, and the earlier effect moves on to the next free ID below.
            AudioEffect earlier;
            effectDict.TryGetValue(effect.ID, out earlier);
            effectDict[effect.ID] = effect;
            // Keeps the counter past any ID set by hand, so new IDs do not collide with it.
            if (effect.ID >= effectIndex)
            {
                effectIndex = effect.ID + 1;
            }
            if (earlier != null)
            {
                registerEffect(earlier);
                prepEffect(earlier);
            }
        }

        public static AudioSource PlayEffect(int effectIndex, Transform location, float volume, float pitch)
        {
            AudioEffect effect;
            effectDict.TryGetValue(effectIndex, out effect);
            if (effect == null)
            {
                Debug.LogWarning("Effect Index " + effectIndex + " does not exist");
                return null;
            }
            return Play(effect.Clip, location, volume, pitch);
        }

        public static AudioSource Play(AudioClip clip, Transform emitter)
        {
            return Play(clip, emitter, 1f, 1f);
        }

        public static AudioSource Play(AudioClip clip, Transform emitter, float volume)
        {
            return Play(clip, emitter, volume, 1f);
        }

        public static AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
        {
            //Create an empty game object
            GameObject go = new GameObject("Audio: " + clip.name);
            go.transform.position = emitter.position;
            // Parented to the emitter so the sound follows it, and it is destroyed if the emitter
            // is destroyed first.
            go.transform.parent = emitter; //make it a child of this gameobject so it moves with the gameobject creating the sound

            //Create the source
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            // The final volume is the caller's volume times the global SFX volume.
            source.volume = volume * sfxVolume;
            source.pitch = pitch;
            source.Play();
            // Removed once the clip has played: its length in seconds at the source's pitch (a
            // pitch below 1 lengthens playback).
            UnityEngine.Object.Destroy(go, clip.length / Mathf.Abs(source.pitch));
            return source;
        }

        //===========----------IF WE WANT IT TO PLAY FROM A LOCATION-------=========
        public static AudioSource PlayEffect(int effectIndex, Vector3 point, float volume, float pitch)
        {
            AudioEffect effect;
            effectDict.TryGetValue(effectIndex, out effect);
            if (effect == null)
            {
                Debug.LogWarning("Effect Index " + effectIndex + " does not exist");
                return null;
            }
            return Play(effect.Clip, point, volume, pitch);
        }

        public static AudioSource Play(AudioClip clip, Vector3 point)
        {
            return Play(clip, point, 1f, 1f);
        }

        public static AudioSource Play(AudioClip clip, Vector3 point, float volume)
        {
            return Play(clip, point, volume, 1f);
        }

        public static AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
        {
            //Create an empty game object
            GameObject go = new GameObject("Audio: " + clip.name);
            // Left unparented, so the sound stays at the point even if its source moves.
            go.transform.position = point;

            //Create the source
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume * sfxVolume;
            source.pitch = pitch;
            source.Play();
            UnityEngine.Object.Destroy(go, clip.length / Mathf.Abs(source.pitch));
            return source;
        }
    }
}
