using UnityEngine;

namespace TELRATEC.APB.Game.Effects
{
    public static class EffectManager
    {
        //=========Entity-centric===========
        public static Animation Play(AnimationClip clip, Transform location)
        {
            return Play(clip, location, Color.white);
        }

        /// <summary>
        /// Builds a sprite and Animator child but never assigns the clip, and always returns null.
        /// </summary>
        public static Animation Play(AnimationClip clip, Transform location, Color color)
        {
            //Create an empty game object
            GameObject go = new GameObject("Effect: " + clip.name);
            // Child of location so the effect follows it. It is removed after the clip's length.
            go.transform.position = location.position;
            go.transform.parent = location; //make it a child of this gameobject so it moves with the gameobject creating the sound

            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.color = color;

            go.AddComponent<Animator>();

            //Create the source
            UnityEngine.Object.Destroy(go, clip.length);
            return null;
        }

        //=============GAMEOBJECT CENTRIC
        public static Animation Play(AnimationClip clip, Vector3 point)
        {
            return Play(clip, point, Color.white);
        }

        /// <summary>
        /// World-space effect that plays the clip through a legacy Animation component and returns
        /// it.
        /// </summary>
        public static Animation Play(AnimationClip clip, Vector3 point, Color color)
        {
            //Create an empty game object
            GameObject go = new GameObject("Effect: " + clip.name);
            go.transform.position = point;

            //We don't want animations to move with enemies, so just destroy after ward.
            SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
            sprite.color = color;

            // The clip is added under its own name before playing so Animation.Play finds it.
            Animation animation = go.AddComponent<Animation>();
            animation.AddClip(clip, clip.name);
            animation.clip = clip;
            animation.Play();
            Debug.Log("is playing: " + animation.isPlaying);
            //Create the source
            UnityEngine.Object.Destroy(go, clip.length);
            return animation;
        }
    }
}
