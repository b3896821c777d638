using System;
using System.Collections.Generic;
using DG.Tweening;
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATEC.APB.Game
{
	//Description	: Keeps a dictionary of named paths, each a list of points, and builds DOTween sequences that move an object
	//				: along them, so that the train tracks can be changed on the fly.  DoPath stores the paths and DoTrain
	//				: maintains a reference to the running DOTween sequence.
	public class DoPath : MonoBehaviour {
			
		public string PathName;
		public Ease easeType = Ease.Linear;
		public float Speed = 100f; //units / second
		public List<Vector2> Path = new List<Vector2>();  //the collection of vectors that define where the train will travel
		
		public static Dictionary<string, DoPath> Paths = new Dictionary<string, DoPath>();
		
		//register the path for later retrieval
		void Awake() {
			// Awake runs before any Start in the scene, so a DoTrain loaded alongside finds the
			// path. A later DoPath with the same PathName, such as its own when its scene is loaded
			// again, takes the place of the earlier one.
			Paths[PathName] = this;
		}

		//return a new DOTween sequence moving obj through every point of the path
		public Sequence GetSequence(Transform obj) {
			Sequence seq = DOTween.Sequence();
			Vector3 lastPosition = obj.position;
			foreach (Vector2 v in Path) {
				// Each leg's time is its length divided by Speed. From (0,0) to (300,400) at 100
				// units per second takes 5 seconds. The first leg starts wherever obj is when the
				// sequence is built.
				float time = Vector2.Distance(lastPosition, v) / Speed;
				// The Vector2 point converts with z = 0.
				seq.Append(obj.DOMove(v, time, false));
				lastPosition = v;
			}
			// The ease applies across the whole sequence, not to each leg.
			seq.SetEase(easeType);
			return seq;
		}

		//draws a line in scene view connecting all the points
		void OnDrawGizmosSelected() {
			for (int i = 1; i < Path.Count; i++) {
				Gizmos.DrawLine(Path[i - 1], Path[i]);
			}
		}		
	}

	//Moves the train along a DoPath on start and switches track when asked,
	//replacing the sequence that is currently running
	public class DoTrain : MonoBehaviour {
	
		public string PathKey;	

		private Sequence currentSequence;
		
		void Start() {
			StartPath(PathKey);
		}

		public void StartPath(string pathName) {
			// An unknown name is ignored. Any running sequence keeps going and PathKey is
			// unchanged.
			if (DoPath.Paths.ContainsKey(pathName)) {
				PathKey = pathName;

				//if there is already a sequence in progress, stop and destroy it
				if (currentSequence != null) {
					// TrainTrackSwitch is reported only when the old sequence was still playing. A
					// finished or paused one is killed silently.
					if(currentSequence.IsPlaying())
						Singleton<GameCore>.Instance.OnTrainTrackSwitch(this, new GameEvent(pathName));
					currentSequence.Kill();					
				}
				//retrieve a new train sequence from the dictionary and register a callback at the end
				Sequence seq = currentSequence = DoPath.Paths[pathName].GetSequence(transform);
				// The callback is appended after the last move, so it runs only when the path
				// finishes. Killing the sequence skips it.
				seq.AppendCallback(SequenceStopped);				
				seq.Play();
				Singleton<GameCore>.Instance.OnTrainStart (this, new GameEvent(PathKey));
			}
		}

		//The deed is done!
		//Description	:	DoTween callback that reports the end of the path as a train stop.
		//Param			:	None
		//Return		:	none
		private void SequenceStopped() {
			Singleton<GameCore>.Instance.OnTrainStop (this, new GameEvent(PathKey));
		}
	}
	
	//The second method of moving the train is by using the iTween asset plugin.  This path type adds a speed and an end message to iTweenPath,
	//and a static method finds a path using its key.
	public class APBITweenPath : iTweenPath {
		
		//pathMode decides whether the gizmo is drawn as a curve or as straight lines.
		public availablePathModes pathMode = availablePathModes.straight;
		//pathSpeed is the speed the train moves along this path.
		public float pathSpeed = 1f;
		//pathMessage is sent along with the train stop event when the path movement finishes.
		public string pathMessage = string.Empty;
		
		
		/// <summary>
		/// Affects only the gizmo. TrainPath always moves in straight mode.
		/// </summary>
		public enum availablePathModes
		{
			classic,
			straight
		}

		void OnDrawGizmosSelected()
		{
			if(pathVisible){
				if(nodes.Count > 0){
					if(pathMode == availablePathModes.classic){
						iTween.DrawPath(nodes.ToArray(), pathColor);
					} else {
						iTween.DrawLine(nodes.ToArray(), pathColor);
					}
				}
			}			
		}

		//Returns the APBITweenPath Object you need from the Key and is checked from the dictionary above
		public static APBITweenPath getAPBPath (string requestedName){
			// Lookups are lowercased, so keys in iTweenPath.paths must be lowercase to match.
			requestedName = requestedName.ToLower();
			
			if(iTweenPath.paths.ContainsKey(requestedName)){
				// This is an exact type check, so a subclass of APBITweenPath is rejected as well.
				if(typeof(APBITweenPath) == iTweenPath.paths[requestedName].GetType()){
					//NEED THIS FOR INHERITANCE PURPOSES
					return (APBITweenPath)iTweenPath.paths[requestedName];
				} else {
					Debug.Log ("The path with the name ("+requestedName+") is not a APBITweenPath object");
					return null;
				}
			} else {
				Debug.Log("No path with that name ("+ requestedName+ ") exists! Are you sure you wrote it correctly?");
				return null;
			}
		}
	}	

	//Handles the tweening of an iTween path to move the train along it.
	public class TrainPath : MonoBehaviour {
		public APBITweenPath currentPath;
		// Use this for initialization
		void Start () {
			// The SceneEnd handler only unregisters itself.
			Singleton<GameCore>.Instance.Register (GameEvent.T.SceneEnd, this.sceneEndListener);
			if(currentPath != null)
				MoveAlongPath(currentPath.pathName);
		}

		private void cleanUp(){
			Singleton<GameCore>.Instance.Unregister (GameEvent.T.SceneEnd, this.sceneEndListener);
		}

		public void sceneEndListener(object source, GameEvent message){
			//cleanup the train!
			cleanUp();
		}

		//Path Listens
		//Description	:	Moves along the path whose name is carried in the event message
		//Param			:	object encounter - not used
		//				:	GameEvent message - its Message is the name of the path
		//Returns		:	none
		public void EncounterListen(object encounter, GameEvent message){
			MoveAlongPath (message.Message);
		}
		
		//iTweenPath Moving
		//Description	:	Moves the Game Object along the named path
		//Param			:	string PathName that determines the path that is being used
		//Returns		:	none
		public void MoveAlongPath(string pathName){
			// TrainStart is raised only while no path is set. A path assigned in the inspector
			// means the call from Start raises none.
			if(currentPath == null){
				Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.TrainStart, pathName));
			}
			Vector3[] array = iTweenPath.GetPath(pathName);
			//getAPBPath converts the name to lowercase.
			APBITweenPath apbPath = APBITweenPath.getAPBPath(pathName);

			// speed is in units per second and overrides time. movetopath false adds no lead-in
			// from the current position. iTween calls oncomplete by name on this GameObject, so
			// the string must match OnPathComplete.
			iTween.MoveTo(gameObject, iTween.Hash("path", array, "speed", apbPath.pathSpeed, "easetype", iTween.EaseType.linear, "pathmode", "straight", "oncomplete", "OnPathComplete", "movetopath", false));			
			// Set after MoveTo, so OnPathComplete reports the new path's pathMessage.
			currentPath = apbPath;
			Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.TrainTrackSwitch, pathName));
		}
		
		//OnPathComplete
		//Description	:	Called when iTween path completes, raises the train stop event with the path's message
		//Returns		:	void
		public void OnPathComplete(){
			Debug.Log("TrainPath stop");

			Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.TrainStop, currentPath.pathMessage));

		}


	}
}
