/*
 * Runs a boss pattern as a small state machine: a gesture phase steps through a random queue of
 * left, middle and right actions, then an attack phase replays that queue, activating the weapons
 * on each side and firing them a set number of times. Update calls moveDelegate once
 * currentWaitTime has passed since lastActionTime, and transitionToAction sets the next step and
 * its wait. Each new queue takes its phase from current health, which sets queue length, shots per
 * action and delays. Weapons are split into sides once at Start by horizontal offset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace TELRATEC.APB.Game.Behaviour
{
	public class WendigoSaysBehaviour : BasicBehaviour {

		public enum actionEnum {left, middle, right};
		private WendigoPhaseInfo activePhase { get; set; }

		private List <actionEnum> actionQueue = new List <actionEnum>();
		/// <summary>
		/// List enumerators are structs; keeping this one in a field lets each MoveNext carry over
		/// between calls.
		/// </summary>
		private List <actionEnum>.Enumerator actionEnumerator;
		public List <WendigoPhaseInfo> phases;
		public float waitOnActivate;
		public float leftThreshold;
		public float rightThreshold;
		public float middleLeftThreshold;
		public float middleRightThreshold;

		private List <IWeapon> leftSet;
		private List <IWeapon> middleSet;
		private List <IWeapon> rightSet;
		private System.Action moveDelegate;
		private int actionRepeats;
		private float lastActionTime;
		private float currentWaitTime;

		private void Start () {
			transitionToAction(actionMoveIn,waitOnActivate);

			//build weapon lists
			buildWeaponLists();
		}

		public override void Update () {
			// currentWaitTime is measured from lastActionTime, which transitionToAction and each
			// gesture reset.
			if (ready(currentWaitTime)) {
				moveDelegate();
			}
			base.Update();
		}

		public void actionMoveIn(){
			moveDelegate = actionGesture;
			generateActionQueue();

		}

		public void actionGesture() {
					// Each call advances one action; when the queue runs out, the attack phase
					// starts on a fresh enumerator at the first action with that side's weapons
					// active.
					if (!actionEnumerator.MoveNext()) {
						transitionToAction(actionAttack);
						actionEnumerator = actionQueue.GetEnumerator();
						actionEnumerator.MoveNext();
						activateWeaponList(actionEnumerator.Current);
						actionRepeats = 0;
					}


			// The next gesture, or the first attack, comes timeBetweenGesture from now; this also
			// overrides the default 1000 second delay set by the transition above.
			currentWaitTime = activePhase.timeBetweenGesture;
			lastActionTime = Time.time;
		}

		public void actionAttack() {
			weaponManager.FireActive();
			actionRepeats++;
			transitionToAction(actionAttack, activePhase.timeBetweenAttack);
			// After attackPerAction shots at one side, the next action's side is activated; after
			// the last, gestures resume after timeBetweenTransition with a new queue.
			if(actionRepeats >= activePhase.attackPerAction) {
				if (!actionEnumerator.MoveNext()){
					transitionToAction(actionGesture, activePhase.timeBetweenTransition);
					//regenerate action queue
					generateActionQueue();
				} else {
					activateWeaponList(actionEnumerator.Current);
					actionRepeats = 0;
				}
			}
		}

		private bool ready(float waitTime) {
			return (Time.time-lastActionTime) >= waitTime;
		}
		private void transitionToAction(System.Action del, float delay = 1000f) {
			currentWaitTime = delay;
			lastActionTime = Time.time;
			moveDelegate = del;
		}

		/// <summary>
		/// Takes the first phase in list order whose threshold is below current hearts: with
		/// thresholds 60, 30, 0 and 45 hearts, the 30 phase. First throws when none qualifies.
		/// </summary>
		private void phaseHealthCheck(){
			var healthCurrent = health.Hearts;
			//find current phase
			activePhase = phases
				.Where (x => x.phaseEndThreshold < healthCurrent)
				.First ();
		}
		private void generateActionQueue() {
			phaseHealthCheck();
			actionQueue.Clear();

			var count = activePhase.actionCount;
			// The int overload of Random.Range excludes its maximum, so each of the three values
			// can be drawn.
			var enumCount = Enum.GetNames(typeof(actionEnum)).Length;
			while (actionQueue.Count < count) {
				actionQueue.Add((actionEnum) UnityEngine.Random.Range(0,enumCount));
			}

			actionEnumerator = actionQueue.GetEnumerator();
			actionEnumerator.MoveNext();
		}

		private void buildWeaponLists() {
			// The exact type check leaves out subclasses of BasicWeapon.
			List <BasicWeapon> weaponList = weaponManager.weaponList
				.Where(weap => weap.GetType() == typeof(BasicWeapon))
				.Select(weap => (BasicWeapon)weap)
				.ToList();

			// Bounds are inclusive, and the sets may overlap or skip weapons depending on the
			// thresholds.
			leftSet = weaponList
				.Where (weap => weap.Offset.x <= leftThreshold)
				.Select (weap => (IWeapon)weap)
				.ToList();

			middleSet = weaponList
				.Where (weap => weap.Offset.x >= middleLeftThreshold && weap.Offset.x <= middleRightThreshold)
				.Select (weap => (IWeapon)weap)
				.ToList();

			rightSet = weaponList
				.Where (weap => weap.Offset.x >= rightThreshold)
				.Select (weap => (IWeapon)weap)
				.ToList();
		}

		private void activateWeaponList(actionEnum actionType) {
			weaponManager.DeactivateAll();

			List <IWeapon> weapons;
			switch(actionType) {
				case actionEnum.left:
					weapons = leftSet;
					break;
				case actionEnum.middle:
					weapons = middleSet;
					break;
				case actionEnum.right:
					weapons = rightSet;
					break;
				default:
					weapons = leftSet;
					break;
			}

			weaponManager.ActivateWeaponList(weapons);
		}

	}
}
