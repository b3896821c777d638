using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /// <summary>
    /// Moves along two points one screen pixel width either side of the origin with iTween and
    /// triggers turn animations at the ends.
    /// </summary>
    public class IceSpiritAi : MonoBehaviour
    {
        private enum EnemyStage
        {
            strafe,
            lockOn,
            charge
        }

        delegate void EnemyUpdater();
        
        private Animator anim;
        private SpriteRenderer sprite;
        private BoxCollider2D coll;
        [SerializeField] private List<GameObject> dropList;
        public float movementSpeed;
        private EnemyUpdater updater;
        private float stageTimer;
        private Vector3[] strafePoints = new Vector3[2];

        // Use this for initialization
        void Start()
        {
            anim = GetComponent<Animator>();
            sprite = GetComponent<SpriteRenderer>();
            // Pixel width is used directly as a world coordinate, so the points depend on screen
            // resolution and camera scale.
            strafePoints[0] = new Vector3(-Camera.main.pixelWidth, 0, 0);
            strafePoints[1] = new Vector3(Camera.main.pixelWidth, 0, 0);

            StageChange(EnemyStage.strafe);
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void StageChange(EnemyStage stage)
        {
            switch (stage)
            {
                case EnemyStage.strafe:
                    stageTimer = 3f;
                    updater = this.UpdateStrafe;
                    break;

                case EnemyStage.lockOn:
                    stageTimer = 3f;
                    updater = this.UpdateLockOn;
                    break;

                case EnemyStage.charge:
                    updater = UpdateCharge;
                    break;
            }
        }

        private void UpdateStrafe()
        {
            stageTimer -= Time.fixedDeltaTime;

            // Called every fixed step while in strafe; iTween drops a call identical to the move
            // already running, so the first tween goes on.
            iTween.MoveTo(gameObject, iTween.Hash(
                "path", strafePoints,
                "speed", movementSpeed,
                "easetype", iTween.EaseType.easeInOutCubic,
                "looptype", iTween.LoopType.pingPong));

            // Strafe lasts until the timer set to 3 runs out, about three seconds.
            if (stageTimer < 0) StageChange(EnemyStage.lockOn);
        }

        private void UpdateLockOn()
        {
            stageTimer -= Time.fixedDeltaTime;

            // Lock-on lasts until its own timer of 3 runs out, then the charge begins.
            if (stageTimer < 0) StageChange(EnemyStage.charge);
        }

        private void UpdateCharge()
        {
            
        }

        private void FixedUpdate()
        {
            if (updater != null)
                updater();

            // Exact float equality, so the turn triggers fire only if the tween lands precisely on
            // the end points.
            if (transform.position.x == Camera.main.pixelWidth)
            {
                anim.SetTrigger("turningLeft");
            }
            else if (transform.position.x == -Camera.main.pixelWidth)
            {
                anim.SetTrigger("turningRight");
            }
        }
    }
}
