/*
 * Drives one split-off piece of the Blackwood Ghost boss in response to game-core timer events. On
 * SplitApart it jumps to the parent's position, turns visible and collidable, starts a countdown
 * of timeApart seconds and wanders along random camera-based paths. When the countdown ends it
 * broadcasts JoinTogether itself. On JoinTogether it moves back to the parent and fades out with
 * its collider off. Start must run before either event arrives, because it finds the camera and
 * the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using TELRATEC.APB.Game.Behaviour.Enemy.Boss;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Boss
{
    public class BlackwoodGhostChildAI : BasicBehaviour
    {
        private BasicWeapon weapon;
        private SpriteRenderer sprite;
        private CircleCollider2D coll;
        private Camera camera;
        public GameObject parentObject;
        private BlackwoodGhostAI parentClass;
        public int duration;
        public float timeApart;
        private float _timeApart;
        private Sequence wander;
        [SerializeField]
        private Color visibility;
        public bool timerActive = false;

        // Use this for initialization
        void Start()
        {
            weapon = GetComponent<BasicWeapon>();
            sprite = GetComponent<SpriteRenderer>();
            coll = GetComponent<CircleCollider2D>();
            camera = GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent<Camera>();
            // Subscribed here and removed in OnDestroy, so the game core stops calling this object
            // once it is destroyed.
            Singleton<GameCore>.Instance.TimerNotify += BossState; 
            parentObject = GameObject.Find( "Blackwood Ghost" );
            parentClass = parentObject.GetComponent<BlackwoodGhostAI>();
        }

        void OnDestroy()
        {
            Singleton<GameCore>.Instance.TimerNotify -= BossState;
        }

        void Update()
        {
            if( timerActive )
            {
                // The countdown runs only while timerActive is set; clearing the flag after firing
                // stops JoinTogether from being sent every frame.
                _timeApart -= Time.deltaTime;
                if( _timeApart < 0 )
                {
                    // This goes through the game core, so this object's own BossState receives it
                    // too.
                    Singleton<GameCore>.Instance.OnTimerNotify( this, new GameEvent( "JoinTogether" ) );
                    timerActive = false;
                }
            }
        }

        void RandomSpot()
        {
            List<Vector3> pathVectors = new List<Vector3>();
            for( int i = 0; i < 8; i++ )
            {
                // Random pixel coordinates with z set to 0 are turned into world points, eight for
                // each path.
                Vector3 generatedSpot = camera.ScreenToWorldPoint(
                                                    new Vector3( Random.Range( 0, camera.pixelRect.width - 100 ),
                                                                    Random.Range( 0, camera.pixelRect.height + 100 ),
                                                                     0 ) );
                
                pathVectors.Add( generatedSpot );
            }

            wander = DOTween.Sequence();
            // The path is a Catmull-Rom curve lasting duration seconds. OnComplete starts a new
            // random path, so the wandering repeats until JoinTogether kills the tween.
            wander.Append( transform.DOLocalPath( pathVectors.ToArray(), duration, PathType.CatmullRom, PathMode.Full3D, 10, null) ).SetEase( Ease.Linear )
                   .OnComplete( RandomSpot );
        }

        void BossState( object sender, GameEvent e )
        {
            if ( e.Message == "SplitApart")
            {
                // Starts from the parent's local position, so the split seems to come out of it.
                transform.localPosition = parentObject.transform.localPosition;                
                TurnInvisible("visible");
                // The countdown is reset from the inspector value on every split.
                _timeApart = timeApart;
                timerActive = true;

                RandomSpot();
            }

            else if ( e.Message == "JoinTogether")
            {
                 
                // Stops wandering, returns to the parent over half a second and fades out only
                // after it arrives.
                wander.Kill();
                transform.DOLocalMove( parentObject.transform.localPosition, 0.5f).OnComplete( () =>
                    {
                        TurnInvisible("turnoff");
                    });
            }
        }

        private void TurnInvisible( string visibilityType )
        {
            if( visibilityType == "visible" )
            {
                coll.enabled = true;
                // The alpha is set on the stored color and tweened over 0.1 seconds; the collider
                // is on only in the visible state.
                visibility.a = 225;
                sprite.DOColor( visibility , 0.1f);
            }
            else if ( visibilityType == "invisible" )
            {
                coll.enabled = false;
                visibility.a = 116;
                sprite.DOColor( visibility , 0.1f);
            }
            else if ( visibilityType == "turnoff" )
            {
                // turnoff differs from invisible only in its zero alpha target.
                coll.enabled = false;
                visibility.a = 0;
                sprite.DOColor( visibility , 0.1f);
            }
        }
    }
}
