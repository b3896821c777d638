/*
 * While the space key is held, each frame sends a train stop event through the GameCore singleton,
 * logs it and invokes TestEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using TELRATEC.APB.Game;

public class TestTrigger : InputController {

	private TrainPath trainObj;

	public UnityEvent TestEvent;

	public string message = "EncounterSuccess";

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKey(KeyCode.Space))
		{
			// OnTrainStop sets the event type to TrainStop, so the message field only supplies the
			// event's text.
			Singleton<GameCore>.Instance.OnTrainStop(this, new GameEvent( message ));
			Debug.Log("FIRE!");
			TestEvent.Invoke();
		}
	}

	public void testMethod(MonoBehaviour source)
	{
		Debug.Log("WELL, IT FIRED");
	}
}
