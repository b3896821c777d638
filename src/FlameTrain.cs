/*
 * Runs a boss as a frame-counted state machine. Update calls updateDel and FixedUpdate calls move,
 * and each Start* method swaps both delegates, usually restarting the frame counter. The normal
 * cycle is idle, then aim, where the boss slides along x toward the target, then attack once the
 * aim cooldown has passed and the target is within threshold. After an attack it waits for
 * onPlayerHit (back to idle) or onPlayerMiss (stun, vulnerable), and a stun runs into a flame
 * spray and then idle. The death callback from the head's life object makes the next Update
 * destroy this object.
 */
using UnityEngine;

[AddComponentMenu("APB/Legacy/Flame Train")]
public class FlameTrain : MonoBehaviour {
	/// <summary>
	/// Holds the current state's per-frame logic; only the Start* methods replace it.
	/// </summary>
	private delegate void UpdateDel();
	private delegate void movement();

	public GameObject onGlanceSound;
	public GameObject onHitSound;

	public float speed = 4.0f;
	public string targetName = "Zenith";
	public string motorName = "FlameHead";
	public string animatorName = "FlameTrain";
	public string lifeName = "FlameHead";
	/// <summary>
	/// Largest x gap to the target that still lets the aim state launch an attack.
	/// </summary>
	public float threshold = .2f;
	/// <summary>
	/// All four cooldowns count rendered frames from Time.frameCount, not seconds, so 90 is 90
	/// Update frames whatever the frame rate.
	/// </summary>
	public int IdleCooldown = 90;
	public int AimCooldown = 90;
	public int StunCooldown = 90;
	public int FlameSprayCooldown = 90;
	public string FlameAttackAnimationName = "FlameSerpentLeap";

	private life FlameHeadLife;
	private Animator flameHeadAnim;
	private FlameHead flameHead;
	/// <summary>
	/// Frame number at which the current timed state began, set by CounterStart.
	/// </summary>
	private int counter;
    private GameObject Tracker;
	private movement move;
	private UpdateDel updateDel;
	#region unity functions
	// Use this for initialization
	void Start () {
		// GameObject.Find returns null for a missing name, so the three named objects and their
		// components must exist when Start runs.
		flameHead = GameObject.Find(motorName).GetComponent<FlameHead>();
		flameHeadAnim = GameObject.Find(animatorName).GetComponent<Animator>();
		FlameHeadLife = GameObject.Find(lifeName).GetComponent<life>();
		// Hooks the head's life object so its glances, hits and death drive the sounds and
		// StartDeath here.
		FlameHeadLife.onGlanceCallbackRegister(onGlance);
		FlameHeadLife.onHitCallbackRegister(onHit);
		FlameHeadLife.onDeathCallbackRegister(StartDeath);
		// Both delegates are first assigned here, so Update and FixedUpdate have nothing to call
		// before this runs.
		StartIdle();
	}

	// Update is called once per frame
	void Update () {
		updateDel();
	}
	void FixedUpdate(){
		move();
	}
	#endregion
	#region State Transitions
	void StartEntrance(){

    }
	void StartIdle(){
		CounterStart();
		updateDel = updateIdle;
		move = idleMove;
		Debug.Log("FlameTrain: IdleState");
	}
	/// <summary>
	/// The target is looked up again on entry, so trackMove follows whatever object carries
	/// targetName now.
	/// </summary>
	void StartAim(){
		CounterStart();
		renewTargetTracker();
		updateDel = updateAim;
		move = trackMove;
		Debug.Log("FlameTrain: AimState");
	}
	/// <summary>
	/// No counter restart: updateWait does nothing, and the boss stays here, standing still, until
	/// onPlayerHit or onPlayerMiss moves it on.
	/// </summary>
	void StartAttack(){
		updateDel = updateWait;
		move = idleMove;
		FlameHeadAttack();
		Debug.Log("FlameTrain: AttackState");
	}
	void StartStun(){
		CounterStart();
		updateDel = updateStun;
		move = idleMove;
		// Stun is the only state that clears invulnerable, and updateStun sets it back when the
		// stun ends.
		FlameHeadLife.invulnerable = false;
		Debug.Log("FlameTrain: StunState");
	}
	void StartFlameSpray(){
		CounterStart();
		updateDel = updateFlameSpray;
		move = idleMove;
		FlameHeadFlameSpray();
		Debug.Log("FlameTrain: FlameSprayState");
	}
	/// <summary>
	/// Only the update delegate changes, so move keeps running and the object is destroyed on the
	/// next Update through updateDeath.
	/// </summary>
	public void StartDeath(life lifeObj){
		updateDel = updateDeath;
	}
	#endregion
	#region movement functions
	void idleMove(){
		// Velocity is forced to zero every physics step, holding the boss in place against any
		// push.
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
	/// <summary>
	/// Writes the horizontal chase velocity each physics step and logs it twice per step.
	/// </summary>
	void trackMove(){
        Vector3 trackVector = trackDirection();
        Debug.Log(trackVector);
		GetComponent<Rigidbody2D>().velocity = (Vector2) trackVector;
        Debug.Log(GetComponent<Rigidbody2D>().velocity);

	}
	/// <summary>
	/// Only the horizontal offset is kept, so the boss moves along x at full speed. A target 3
	/// units left gives (-speed, 0). A zero offset normalizes to zero, which stops the boss, and so
	/// does a target that is gone and not found again by name.
	/// </summary>
	Vector3 trackDirection(){
		if (Tracker == null) {
			renewTargetTracker();
			if (Tracker == null) {
				return Vector3.zero;
			}
		}
		Vector3 trackVector = Tracker.transform.position - transform.position;
		trackVector.y = 0;
		trackVector.z = 0;
		trackVector.Normalize();
		trackVector.Scale(new Vector3(speed, 0));
		return trackVector;
	}
    /// <summary>
    /// True when the x gap is under threshold, e.g. 0.15 &lt; 0.2. With no target, distanceToTarget
    /// gives Infinity, so the aim state never attacks.
    /// </summary>
    bool targetThreshold(){
		return distanceToTarget() < threshold;
    }
    float distanceToTarget(){
        if (Tracker == null) {
          renewTargetTracker();  
          if (Tracker == null) {
            return Mathf.Infinity;
          }
        }
        // Only x is measured and y is ignored, matching the horizontal-only chase in
        // trackDirection.
        return Mathf.Abs(transform.position.x - Tracker.transform.position.x);
    }
	#endregion
	#region TargetTracking
    /// <summary>
    /// When the tracked target dies, the next object found under targetName becomes the target.
    /// </summary>
    void onDeath(life lifeObj){
        renewTargetTracker();
    }
    /// <summary>
    /// A failed lookup keeps the old Tracker. Each successful lookup registers onDeath with the
    /// found object's life component again, so that object is expected to carry one.
    /// </summary>
    void renewTargetTracker(){
      GameObject newTarget = GameObject.Find(targetName);
      if (newTarget != null) {
          Tracker = newTarget;
          newTarget.GetComponent<life>().onDeathCallbackRegister(onDeath);
      }
    }
	#endregion
	#region update functions
	void updateWait(){
	}
	/// <summary>
	/// Idle hands over to aim after IdleCooldown frames.
	/// </summary>
	void updateIdle(){
		if (idleCooldownCounter()) {
			StartAim();
		}
	}
	/// <summary>
	/// Both must hold. For example, with the counter at 100 and AimCooldown 90, frame 190 gives 90
	/// &gt;= 90, so the attack starts if the target is also within threshold.
	/// </summary>
	void updateAim(){
		if (aimCooldownCounter() && targetThreshold()) {
			StartAttack();
		}
    }
	/// <summary>
	/// StartFlameSpray runs first and restarts the counter, then the head is un-stunned and made
	/// invulnerable again.
	/// </summary>
	void updateStun(){
		if(stunCooldownCounter()){
			StartFlameSpray();
			flameHeadAnim.SetTrigger("UnStunTrigger");
			FlameHeadLife.invulnerable = true;
		}
	}
	/// <summary>
	/// StartIdle restarts the counter before the spray and mouth are shut off.
	/// </summary>
	void updateFlameSpray(){
		if (flameSprayCooldownCounter()) {
			StartIdle();
			FlameHeadStopFlameSpray();
		}
	}
	/// <summary>
	/// Removes this controller's own GameObject, not the head's.
	/// </summary>
	void updateDeath(){
		Destroy(this.gameObject);
	}
#endregion
#region countdown functions
	/// <summary>
	/// Every cooldown measures from this mark. For example, entering idle at frame 500 with
	/// IdleCooldown 90 moves to aim at frame 590.
	/// </summary>
	void CounterStart(){
		counter = Time.frameCount;
	}
	bool aimCooldownCounter(){
        return (Time.frameCount - counter >= AimCooldown);
	}
	bool idleCooldownCounter(){
		return (Time.frameCount - counter >= IdleCooldown);
    }
	bool stunCooldownCounter(){
		return (Time.frameCount - counter >= StunCooldown);
    }
	bool flameSprayCooldownCounter(){
		return (Time.frameCount - counter >= FlameSprayCooldown);
    }
	#endregion
	#region Animation Control

	/// <summary>
	/// The lunge trigger is what puts the animator into FlameAttackAnimationName, which onPlayerHit
	/// checks for.
	/// </summary>
	void FlameHeadAttack(){
		flameHeadAnim.SetTrigger("LungeTrigger");
	}
	void FlameHeadFlameSpray(){
		flameHead.startFlameSpray();
		flameHeadAnim.SetTrigger("MouthOpenTrigger");

	}
	void FlameHeadStopFlameSpray(){
		flameHead.stopFlameSpray();
		flameHeadAnim.SetTrigger("MouthCloseTrigger");

	}
	#endregion
	#region Hit/Miss Handling
	/// <summary>
	/// A hit counts only while layer 0 of the animator is in the attack animation; at any other
	/// time the call does nothing and the state is unchanged.
	/// </summary>
	public void onPlayerHit(){
		if (flameHeadAnim.GetCurrentAnimatorStateInfo(0).IsName(FlameAttackAnimationName)) {
			flameHeadAnim.SetTrigger ("PlayerHit");
			StartIdle ();
			if(onHitSound != null){
				Instantiate (onHitSound, transform.position, transform.rotation);
			}
		}
	}
	/// <summary>
	/// Any miss stuns the boss, whatever state it is in.
	/// </summary>
	public void onPlayerMiss(){
		StartStun ();
	}
	/// <summary>
	/// onHit and onGlance are the life callbacks registered in Start, and each spawns its sound
	/// prefab at the boss's position.
	/// </summary>
	public void onHit(life lifeObj){
		if(onHitSound != null){
			Instantiate (onHitSound, transform.position, transform.rotation);
		}
	}
	public void onGlance(life lifeObj){
		if(onGlanceSound != null){
			Instantiate (onGlanceSound, transform.position, transform.rotation);
		}
	}
	#endregion
}
