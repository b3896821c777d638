/*
 * On creation the blast posts a UISpellCountUpdate event to the global core, and Update counts
 * deathtimer down each frame. At zero it posts EntityDestroy to its entity core and destroys the
 * object. Detonate, subscribed to that core's EntityDestroy, spawns each deathObjects prefab at
 * the blast's pose, shakes the camera, then unsubscribes.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace TELRATEC.APB.Game.Behaviour.Spells
{
    public class AlicornBlastScript : BasicBehaviour
    {
        public float deathtimer;
        public List<GameObject> deathObjects;
        public float shakeDuration;

        void Awake()
        {
            GameCore.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate, "spellcountChange"));
        }

        void Start()
        {            
            var e = gameObject.GetEntityCore();
            e.EntityDestroy += Detonate;

        }

        private void Detonate(object source, GameEvent args)
        {
            if (deathObjects != null)
            {
                foreach (GameObject g in deathObjects)
                {
                    Instantiate(g, gameObject.transform.position, gameObject.transform.rotation);
                }
            }
            // This is a DOTween shake on the y axis only, with strength 50, vibrato 50 and
            // randomness 90, lasting shakeDuration seconds.
            Camera.main.DOShakePosition(shakeDuration, new Vector3(0, 50, 0), 50, 90);

            var ent = gameObject.GetEntityCore();
            ent.EntityDestroy -= Detonate;
        }

        void Update()
        {
            deathtimer -= Time.deltaTime;
            if (deathtimer <= 0)
            {
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityDestroy, "DetonateBlast"));
                Destroy(gameObject);
            }
        }
    }

}
