/*
 * Declares fields and a stage enum for the desert boss; StageChange and FixedUpdate have empty
 * bodies, so the class adds no behavior of its own.
 */
using UnityEngine;
using System;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Boss
{
    public partial class DesertBossAi : EnemyBasicBehaviour {

        private BasicWeapon weapon;
        private Animation anim;
        private enum EnemyStages { entrance, wait, death }
        private EnemyStages currStage;
        public static int esvIndex = 0;
        
        /// <summary>
        /// Holds entrance, wait and death in declaration order and is shared by all instances.
        /// </summary>
        public static Array enemyStageValues = Enum.GetValues(typeof(EnemyStages));

        public override void StageChange()
        {
        }

        // Update is called once per frame
        void FixedUpdate()
        {
        }
	}
}
