/*
 * Runs a ghost boss: after a fade-in and a scale shake, it chains DOTween path patterns while
 * firing at the player on a countdown, and it splits after enough hits. Each pattern coroutine
 * calls PatternChange when its path ends, so patterns follow one another until StopAllCoroutines
 * and killing patternSequence end them. Hits arrive through GameCore's EntityHealthChange. When
 * shotLimit is reached, the boss broadcasts "SplitApart" on GameCore's TimerNotify, which its own
 * BossState also hears and uses to hide and disarm it. A "JoinTogether" message on the same event
 * shows the boss again and restarts the main pattern.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Boss
{
    public class BlackwoodGhostAI : BasicBehaviour
    {
        BasicWeapon weapon;
        SpriteRenderer sprite;
        CircleCollider2D coll;
        Camera camera;
        public int duration;
        public float weaponTimer;
        static int bossHealthSync;

        /// <summary>
        /// Countdown to the next shot, loaded from weaponTimer at Start and reloaded after each
        /// shot.
        /// </summary>
        float _weaponTimer;
        /// <summary>
        /// The running pattern's sequence, kept so a split or a rejoin can kill it mid-path.
        /// </summary>
        Sequence patternSequence;
        Array movementPatternValues = Enum.GetValues(typeof(movementPatterns));
        [SerializeField] Color visibility;
        public enum EnemyHealthStage
        {
            seventyFivePercent, fiftyPercent, twentyFivePercent
        }
        public enum EnemyStages
        {
            entrance, joinedTogether, splitApart, death
        }
        public enum movementPatterns
        {
            mainPattern, randSpot
        }
        EnemyStages currentStage;
        movementPatterns currentPattern;

        int timesShot;
        [SerializeField] int shotLimit;

        /// <summary>
        /// The int overload of Random.Range excludes its upper bound, so this picks an index from 1
        /// up to the pattern count minus one; with the two patterns listed it is always 1,
        /// randSpot, and mainPattern is only ever set directly.
        /// </summary>
        movementPatterns randomPattern
        {
            get 
            {
                return (movementPatterns)movementPatternValues.GetValue(UnityEngine.Random.Range(1,movementPatternValues.Length));
            }
        }

        void Awake()
        {
            // Subscribed here and removed in OnDestroy, as is EntityHealthChange; the singleton's
            // events keep a reference to these handlers until they are removed.
            Singleton<GameCore>.Instance.TimerNotify += BossState;
        }
        void Start()
        {
            weapon = GetComponent<BasicWeapon>();
            sprite = GetComponent<SpriteRenderer>();
            coll = GetComponent<CircleCollider2D>();
            camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            Singleton<GameCore>.Instance.EntityHealthChange += ShotCounter;
            _weaponTimer = weaponTimer;
            // Starting from entrance makes StageChange disable the weapon, make the boss
            // invulnerable and play the entrance.
            currentStage = EnemyStages.entrance;
            StageChange();
        }
        void OnDestroy()
        {
            Singleton<GameCore>.Instance.TimerNotify -= BossState;
            Singleton<GameCore>.Instance.EntityHealthChange -= ShotCounter;
        }
        void ReInitializeBoss()
        {
            currentStage = EnemyStages.entrance;
            currentPattern = movementPatterns.mainPattern;
            StageChange();
        }
        #region STAGES
        void StageChange()
        {
            switch (currentStage)
            {
                case EnemyStages.entrance:
                    weapon.WeaponActive = false;
                    damageable.invulnerable = true;
                    // Set before the entrance plays, so the StageChange run by the entrance's
                    // OnComplete takes the joinedTogether branch and arms the boss.
                    currentStage = EnemyStages.joinedTogether;
                    EntranceStage();
                    break;
                case EnemyStages.joinedTogether:
                    weapon.WeaponActive = true;
                    damageable.invulnerable = false;
                    PatternChange();
                    break;
                // Nothing happens here; ShotCounter only counts hits in joinedTogether, so while
                // split the boss ignores hits until BossState gets "JoinTogether".
                case EnemyStages.splitApart:

                    break;
                case EnemyStages.death:

                    break;
            }
        }
        /// <summary>
        /// Starts the coroutine for currentPattern; each coroutine sets the following pattern and
        /// calls back here, which makes the chain endless.
        /// </summary>
        void PatternChange()
        {
            switch (currentPattern)
            {
                case movementPatterns.mainPattern:
                    Debug.LogWarning("Main Pattern");
                    StartCoroutine(MainInfinitySequence());
                    break;
                case movementPatterns.randSpot:
                    StartCoroutine(MainRandomSpot());
                    break;
            }
        }

        void EntranceStage()
        {
            Sequence entrance = DOTween.Sequence();                                                       
            entrance.SetDelay(1f);                                                                      
            entrance.AppendCallback(() =>                                                                 
            {                                                                                             
                TurnInvisible("visible");
            });
            // Append returns the sequence, so OnComplete and SetDelay apply to the whole entrance
            // sequence, and StageChange runs once the shake ends.
            entrance.Append(transform.DOShakeScale(2f, 1f, 10, 90f))                                      
            .OnComplete(StageChange).SetDelay(4f);                                                                       
            entrance.Play();
        }
        IEnumerator MainInfinitySequence()
        {
            // Chosen before the path runs, so the PatternChange at the end starts randSpot next.
            currentPattern = randomPattern;
            Vector3[] waypoints;
            // Four corner points repeated eight times give 32 waypoints, so one path sweeps the
            // corners eight times over duration seconds.
            waypoints = new Vector3[] {new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0),
            new Vector3(221f,191f,0),new Vector3(221f,86f,0),new Vector3(-286f,191f,0),new Vector3(-286f,86f,0) };
            Sequence infinitySeq = patternSequence = DOTween.Sequence();

            // SetEase is called on the sequence that Append returns, so linear easing spans the
            // whole path.
            infinitySeq.Append(transform.DOLocalPath(
            waypoints, duration,
            PathType.CatmullRom, PathMode.Full3D, 10, null)).SetEase(Ease.Linear);
            // Waits through DOTween's WaitForElapsedLoops before chaining to the next pattern.
            yield return infinitySeq.Play().WaitForElapsedLoops(4);
            PatternChange();
        }
        IEnumerator MainRandomSpot()
        {
            List<Vector3> waypoints = new List<Vector3>();
            // Picks eight random screen points, with x from 0 to 100 pixels short of the right
            // edge and y up to 100 pixels past the top; on a 1920 by 1080 view that is x 0 to 1820
            // and y 0 to 1180. Each point is converted to world space and then used as a local
            // path point.
            for (int i = 0; i < 8; i++)
            {
                Vector3 point = camera.ScreenToWorldPoint(new Vector3(UnityEngine.Random.Range(0, camera.pixelRect.width-100),
                    UnityEngine.Random.Range(0, camera.pixelRect.height+100), 0));
                waypoints.Add(point);
            }
            Sequence randSpotSeq = patternSequence = DOTween.Sequence();
            // SetDelay(4) holds the boss in place for four seconds before it follows the path.
            randSpotSeq.Append(transform.DOLocalPath(
            waypoints.ToArray(), duration,
            PathType.CatmullRom, PathMode.Full3D, 10, null)).SetEase(Ease.Linear).SetDelay(4);

            yield return randSpotSeq.WaitForCompletion();
            // Queues the main pattern after this path, so randSpot and mainPattern alternate.
            currentPattern = movementPatterns.mainPattern;
            PatternChange();
        }
        IEnumerator SerpentineSequence()
        {
            yield return new NotImplementedException();
        }
        #endregion STAGES
        void Update()
        {
            if (weapon.WeaponActive)
            {
                // Counts down by the frame's game time, so the firing interval holds at any frame
                // rate and stops while the game is paused.
                _weaponTimer -= Time.deltaTime;
                if (_weaponTimer < 0)
                {
                    // Aims by assigning the player's local position itself, then reloads the
                    // timer; for example, weaponTimer 1.5 gives a shot about every 1.5 seconds
                    // while the weapon is active.
                    weapon.Direction = GameCore.Player.transform.localPosition;
                    weapon.Fire();
                    _weaponTimer = weaponTimer;
                }
            }
        }

        //Counts how many times the boss has been shot and splits if limit is reached
        void ShotCounter(object sender, GameEvent args)
        {
            // Only the boss's own hits count, and only while joined together; during entrance
            // the boss is also invulnerable.
            if (currentStage == EnemyStages.joinedTogether && sender == health)
            {
                timesShot++;
                // With shotLimit 10, the tenth counted hit splits the boss; timesShot is reset
                // below, so the next split needs a full count again.
                if (timesShot >= shotLimit)
                {
                    // Stops the running pattern and its coroutine, so neither moves the boss
                    // during the split; other objects' tweens run on.
                    StopAllCoroutines();
                    patternSequence.Kill();
                    // Tweens the boss to a fixed local point in half a second as the split
                    // position.
                    transform.DOLocalMove(new Vector3(15f, 200f, 0), 0.5f);
                    currentStage = EnemyStages.splitApart;
                    // Raised on GameCore's TimerNotify, so BossState on this boss also receives
                    // it, turns the boss off and disarms it.
                    Singleton<GameCore>.Instance.OnTimerNotify(this, new GameEvent("SplitApart"));
                    timesShot = 0;
                    // With the stage now splitApart, StageChange does nothing further.
                    StageChange();
                }
            }
        }
        //functions on splitApart/joinTogether
        void bossHealthUpdate()
        {

        }
        void BossState(object sender, GameEvent e)
        {
            if (e.Message == "SplitApart")
            {
                TurnInvisible("turnoff");
                weapon.WeaponActive = false;
            }
            if (e.Message == "JoinTogether")
            {
                // Stops the running pattern and its coroutine (each piece asks to rejoin), so the
                // restarted main pattern does not compete with them.
                StopAllCoroutines();
                patternSequence.Kill();
                // DOTween.Validate removes active tweens that have become invalid, such as ones
                // whose targets are gone, before new ones start.
                DOTween.Validate();
                TurnInvisible("visible");
                currentStage = EnemyStages.joinedTogether;
                currentPattern = movementPatterns.mainPattern;
                // TurnInvisible above starts a fade-in; the joinedTogether branch then rearms the
                // boss, makes it vulnerable and runs mainPattern.
                StageChange();
            }
        }
        /// <summary>
        /// Sets the collider and fades the sprite over half a second to the serialized colour,
        /// using the alpha for the given mode. The alpha is written into the visibility field, so
        /// later fades keep the colour. Only "visible" turns the collider on; "invisible" and
        /// "turnoff" turn it off, and any other string changes nothing.
        /// </summary>
        void TurnInvisible(string visibilityType)
        {
            if(visibilityType == "visible")
            {
                coll.enabled = true;
                visibility.a = 225;
                sprite.DOColor(visibility,.5f);
            }
            if(visibilityType == "invisible")
            {
                coll.enabled = false;
                visibility.a = 116;
                sprite.DOColor(visibility, .5f);
            }
            if(visibilityType == "turnoff")
            {
                coll.enabled = false;
                visibility.a = 0;
                sprite.DOColor(visibility, .5f);
            }
        }
    }
}
