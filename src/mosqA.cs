/*
 * Drives a flying enemy through a small state machine. It enters moving diagonally downward, stops
 * after chargeTimer physics steps and triggers a PrepCharge animation, and when charge is called
 * it dives at chargeSpeedVertical. The dive aims at the object named Zenith when autoAim is set.
 * Each physics step the chosen move delegate writes moveVector to the Rigidbody2D velocity.
 */
using UnityEngine;

public class mosqA : MonoBehaviour {
	public float flySpeedHorizontal;
	public float flySpeedVertical = 2f;
	public float chargeSpeedHorizontal = 5f;
	public float chargeSpeedVertical = 5f;
	Vector2 moveVector = new Vector2(0,0);
	public bool autoAim = true;
	public int chargeTimer = 10;
	/// <summary>
	/// A value of -1 keeps the step counter idle, and entering the entrance state starts it at 0.
	/// </summary>
	int timer = -1;
	public bool bankingBehaviour;
	Vector2 accel = new Vector2(1.07f,1f);

	public enum mosqStates
	{
		wait,
		charge,
		prepare,
		entrance,
		death
	}

	delegate void Move();
	Move move;

	public mosqStates mosqState;
	Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
		StateChange(mosqStates.entrance);
		move = NormalMove;
		if (bankingBehaviour)
						move = BankMove;
	}
	/// <summary>
	/// Each branch acts only when the state actually changes, so repeated requests do not reset the
	/// timer, zero the motion or retrigger the animation.
	/// </summary>
	void StateChange (mosqStates newState){
		if(newState == mosqStates.charge && mosqState != mosqStates.charge){
			mosqState = mosqStates.charge;
			if(autoAim)
				moveVector = VectorForCharge("Zenith");
			else
				moveVector = new Vector2(chargeSpeedHorizontal, -chargeSpeedVertical);
		}

		if(newState == mosqStates.prepare && mosqState != mosqStates.prepare){
			mosqState = mosqStates.prepare;
			moveVector = new Vector2(0,0);
			anim.SetTrigger("PrepCharge");
		}

		if(newState == mosqStates.entrance && mosqState != mosqStates.entrance){
			mosqState = mosqStates.entrance;	
			timer = 0;
			moveVector = new Vector2(flySpeedHorizontal, -flySpeedVertical);
		}

		if(newState == mosqStates.death && mosqState != mosqStates.death){
			mosqState = mosqStates.death;
            
		}
	}

	void charge (){
		StateChange(mosqStates.charge);
	}
	Vector2 VectorForCharge (string targetName){
		GameObject target = GameObject.Find(targetName);
		Transform targetTransform = (Transform)target.GetComponent("Transform");
		Vector3 targetPos = targetTransform.position;
		Transform fromTransform = (Transform)gameObject.GetComponent("Transform");
		Vector3 fromPos = fromTransform.position;

		// Needs a scene object named Zenith. The descent always runs at chargeSpeedVertical, and x
		// speed is set to reach the target's x as its y is reached. For example, a target 4 below
		// and 3 right with speed 5 gives yTime -0.8 and xSpeed 3.75, which is then clamped to plus
		// or minus chargeSpeedHorizontal.
		float yTime = (targetPos.y-fromPos.y)/(chargeSpeedVertical);
		if(yTime >0)
			yTime = -yTime;
		float xSpeed = (targetPos.x-fromPos.x)/(-yTime);

		if(xSpeed>chargeSpeedHorizontal)
			xSpeed = chargeSpeedHorizontal;
		else if(-xSpeed > chargeSpeedHorizontal)
			xSpeed = -chargeSpeedHorizontal;

		return new Vector2(xSpeed, -chargeSpeedVertical);
                  }

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.tag == "Front" && mosqState == mosqStates.wait)
		{
			StateChange(mosqStates.entrance);
		}
	}

	void BankMove() {
		GetComponent<Rigidbody2D>().velocity = moveVector;
		// accel scales x by 1.07 and leaves y as it is, so horizontal speed compounds each step: 2
		// becomes about 2.14, then 2.29.
		moveVector.Scale(accel);
	}
	void NormalMove() {
		GetComponent<Rigidbody2D>().velocity = moveVector;
	}
	// Update is called once per frame
	void FixedUpdate () {
		if(timer >= 0)
			timer++;

		// Equality fires prepare once, on the chargeTimer-th step after entrance, and the counter
		// keeps rising afterward.
		if (timer == chargeTimer)
			StateChange(mosqStates.prepare);

		move();
	}
}
