/*
 * Calls this object's public methods by name through reflection and runs timed callbacks each
 * frame. parseEvent passes a game event's message to parseMessage, which splits it on ':' into a
 * method name and string arguments for parseParam; callFunction reaches parseParam directly.
 * scheduleCallback keeps entries sorted by due time, and Update's TimerLoop fires each due entry,
 * so subclasses that replace Update must call base.Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TELRATEC.APB.Game
{
	public class BasicBehaviour : EntityMonoBehaviour, IBehaviour
	{
		private List<scheduledAction> scheduledActions = new List<scheduledAction>();
		private System.Action nextAction = silence;

		public static void silence ()
		{
		}

		public void parseEvent (object source, GameEvent message)
		{
			parseMessage(message.Message);
		}

		public void parseMessage (string message)
		{
			// For "fire:3" the name is "fire" and the only argument is the string "3", so the
			// target method must take string parameters.
			string[] parts = message.Split(':');
			List<string> arguments = new List<string>();
			arguments.AddRange(parts);
			string name = arguments[0];
			arguments.RemoveAt(0);
			parseParam(name, arguments.ToArray());
		}

		public void parseParam (string name, object[] parameters)
		{
			Type type = GetType();
			// GetMethod sees only public methods; an overloaded name throws
			// AmbiguousMatchException, which is not caught here.
			MethodInfo method = type.GetMethod(name);
			if (method != null)
			{
				try
				{
					method.Invoke(this, parameters);
				}
				catch (ArgumentException)
				{
					Debug.LogWarning("BasicBehaviour: the parameters array does not match the function signature");
				}
				catch (TargetParameterCountException)
				{
					Debug.LogWarning("BasicBehaviour: the parameters array has the wrong number of arguments");
				}
			}
			else
			{
				Debug.Log("BasicBehaviour: " + name + " not implemented in class");
			}
		}

		public void callFunction (string name, params object[] parameters)
		{
			parseParam(name, parameters);
		}

		private void Start ()
		{
			nextAction = silence;
		}

		public virtual void Update ()
		{
			TimerLoop();
		}

		private void TimerLoop ()
		{
			float now = Time.time;
			scheduledAction due;
			// The list is sorted by due time, so the loop stops at the first entry not yet due.
			while (scheduledActions.Count > 0 && (due = scheduledActions[0]).call(now))
			{
				// The action may have descheduled itself while it ran: only an entry still listed
				// is removed and, if repeating, added again.
				if (scheduledActions.Remove(due) && due.repeat)
				{
					// The new due time counts from this frame, so a repeating entry fires at most
					// once per frame.
					scheduleCallback(due.action, due.wait, due.repeat);
				}
			}
		}

		public void scheduleCallback (System.Action action, float time, bool isRepeating = false)
		{
			scheduledAction scheduled = new scheduledAction();
			scheduled.action = action;
			scheduled.repeat = isRepeating;
			scheduled.wait = time;
			scheduled.timeToCall = Time.time + time;
			scheduledActions.Add(scheduled);
			scheduledActions.Sort((a, b) => a.timeToCall.CompareTo(b.timeToCall));
		}

		public void descheduleCallback (System.Action pAction)
		{
			scheduledActions.RemoveAll(x => x.action == pAction);
		}

		private struct scheduledAction
		{
			public float timeToCall;
			public float wait;
			public bool repeat;
			public System.Action action;

			public bool call (float currentTime)
			{
				// The comparison is strict, so an entry fires only once time has moved past its
				// due time, not on it.
				if (timeToCall < currentTime)
				{
					action();
					return true;
				}
				return false;
			}
		}
	}
}
