// Plain stand-in of FMOD (a sound engine): the FMOD Studio API and FMODUnity members the project's scripts
// call, written from those callers. Nothing makes sound: events keep their state and each start/stop/one-shot is
// written to the log ("FMOD: start event:/...") so a run shows the sound events.
// Note: inside namespace FMOD the name System means the class FMOD.System, so usings stay at the top of the file.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
        ERR_EVENT_NOTFOUND
    }

    /// <summary>Low-level (core) system: only keeps the 3D settings.</summary>
    public class System
    {
        public float DopplerScale { get; private set; } = 1f;
        public float DistanceFactor { get; private set; } = 1f;
        public float RolloffScale { get; private set; } = 1f;

        public RESULT set3DSettings(float dopplerscale, float distancefactor, float rolloffscale)
        {
            DopplerScale = dopplerscale;
            DistanceFactor = distancefactor;
            RolloffScale = rolloffscale;
            return RESULT.OK;
        }
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public enum PLAYBACK_STATE { PLAYING, STOPPED }

    /// <summary>Studio system: hands out event descriptions and remembers the instances and one-shots.</summary>
    public class System
    {
        readonly FMOD.System lowLevel = new FMOD.System();
        readonly List<EventInstance> instances = new List<EventInstance>();
        readonly List<string> oneShots = new List<string>();

        /// <summary>Every instance created, in order (released ones included).</summary>
        public IReadOnlyList<EventInstance> Instances { get { return instances; } }

        /// <summary>Path of every one-shot played, in order.</summary>
        public IReadOnlyList<string> OneShots { get { return oneShots; } }

        /// <summary>Any non-empty path has a description (there are no banks here).</summary>
        public RESULT getEvent(string path, out EventDescription _event)
        {
            if (string.IsNullOrEmpty(path)) { _event = null; return RESULT.ERR_EVENT_NOTFOUND; }
            _event = new EventDescription(this, path);
            return RESULT.OK;
        }

        public RESULT getLowLevelSystem(out FMOD.System system)
        {
            system = lowLevel;
            return RESULT.OK;
        }

        internal void Track(EventInstance instance) { instances.Add(instance); }

        internal void RecordOneShot(string path) { oneShots.Add(path); }
    }

    public class EventDescription
    {
        readonly System owner;
        readonly string path;

        internal EventDescription(System owner, string path)
        {
            this.owner = owner;
            this.path = path;
        }

        public RESULT createInstance(out EventInstance instance)
        {
            instance = new EventInstance(path);
            owner.Track(instance);
            return RESULT.OK;
        }
    }

    /// <summary>One playable event: created STOPPED, start makes it PLAYING, stop STOPPED; after release it answers ERR_INVALID_HANDLE.</summary>
    public class EventInstance
    {
        PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;

        internal EventInstance(string path) { Path = path; }

        public string Path { get; private set; }
        public bool Released { get; private set; }
        public PLAYBACK_STATE State { get { return state; } }

        public RESULT start()
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            state = PLAYBACK_STATE.PLAYING;
            Debug.Log("FMOD: start " + Path);
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            state = PLAYBACK_STATE.STOPPED;
            Debug.Log("FMOD: stop " + Path + " (" + mode + ")");
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (Released) return RESULT.ERR_INVALID_HANDLE;
            Released = true;
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    /// <summary>Marks a string field as an FMOD event path.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        static readonly FMOD.Studio.System studioSystem = new FMOD.Studio.System();

        /// <summary>The one shared studio system.</summary>
        public static FMOD.Studio.System StudioSystem { get { return studioSystem; } }

        /// <summary>Plays an event once and forgets it (logged and recorded; an empty path is only logged).</summary>
        public static void PlayOneShot(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("FMOD: one-shot event not found: '" + path + "'");
                return;
            }
            studioSystem.RecordOneShot(path);
            Debug.Log("FMOD: one-shot " + path);
        }
    }
}
