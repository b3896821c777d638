using UnityEngine;

namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Audio/AudioPlaybackManager")]
    public class AudioPlaybackManager : Singleton<AudioPlaybackManager>
    { 
        FMOD.Studio.System fmod_studiosystem = null;        // FMOD Studio System object
        FMOD.System fmod_system = null;               // FMOD Core System object

        // Use this for initialization
        void Start()
        {
            // Get the FMOD Studio System object
            fmod_studiosystem = FMODUnity.RuntimeManager.StudioSystem;

            // Get the FMOD Core System from the Studio System object
            fmod_studiosystem.getLowLevelSystem(out fmod_system);

            // Use the Core System to set up our Distance Factor
            fmod_system.set3DSettings(1.0f, 1.0f, 1.0f / 300.0f);      // A distance factor that is 1/300(meter)
        }
    }
}
