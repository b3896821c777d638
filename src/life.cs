using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("APB/Legacy/Life")]
public class life : MonoBehaviour {
    
    public bool invulnerable;
    public int health = 2;
    public int healthLimit = 10;
    public int pointWorth;
    public int damage = 1;
    /// <summary>
    /// Counted in frames. Damage lands only when more than cooldown frames have passed since the
    /// last hit.
    /// </summary>
    public int cooldown = 1;
    //counters are really some limiter for damage
    int counter;
    //buffers are some storage that automatically clears after a certain amount of time
    Buffer buffer;

    private List<GameObject> notificationObjects = new List<GameObject>();
    private List<GameObject> onHitObjects = new List<GameObject>();
    private List<GameObject> onDeathObjects = new List<GameObject>();

    private List<life> damageBuffer = new List<life>();
    private List<deathCallback> onDeathCallbacks = new List<deathCallback>();
    private List<notifyCallback> onNotifyCallbacks = new List<notifyCallback>();

    private glanceCallback glanceCallbacks;
    private hitCallback hitCallbacks;

    public GameObject healthUpFlare;
	public GameObject scoreUpFlare;

    private delegate void Buffer();
	// Use this for initialization
	void Start () {
        counter = Time.frameCount;
        // Nothing is applied until a contact swaps buffer to registerDamage.
        buffer = silence;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        buffer();

	}

    void Update () {

    }

    /// <summary>
    /// Stay and Enter both register, and addBuffer drops duplicates.
    /// </summary>
    void OnCollisionStay2D(Collision2D coll) {
        collideRegister(coll.gameObject);
    }

    void OnTriggerStay2D(Collider2D coll) {
        collideRegister(coll.gameObject);
    }

    void OnCollisionEnter2D(Collision2D coll) {
        collideRegister(coll.gameObject);
    }

    void OnTriggerEnter2D(Collider2D coll) {
        // Player bullets reaching the sweeper are removed without dealing damage.
        if (coll.gameObject.name == "ProjectileSweeper" && gameObject.layer == LayerMask.NameToLayer("Player Bullet"))
        {
            Destroy(gameObject);
        }
        else {
            collideRegister(coll.gameObject);
        }
        
    }

    void silence(){}

    /// <summary>
    /// Runs once and then returns buffer to silence until the next contact. Death is checked even
    /// when the cooldown rejected the damage.
    /// </summary>
    void registerDamage(){
        if (damageBuffer.Count > 0){
            dealBufferDamage();
        }
        clearBuffer();
        checkDeath();
        buffer = silence;
    }

    void checkDeath(){
        if (health <= 0) {
            // After the rename, lookups by the old name, such as Zenith, no longer find this
            // object.
            gameObject.name += "Dying";
			if (transform.parent != null) {
				// Parents such as spoke, swarm and flytrack react to ChildDied. Ancestors without
				// a receiver are ignored. Leaving the parent first lets it count its children
				// without this one.
				Transform parent = transform.parent;
				transform.parent = null;
				parent.SendMessageUpwards("ChildDied", SendMessageOptions.DontRequireReceiver);
			}
			
            // Callbacks run before Destroy, which only takes effect at the end of the frame, so
            // they can still read this object's position.
            onDeathCallbackNotify();
            Destroy(gameObject);
        }
    }

    int lastHit(){
        return Time.frameCount - counter;
    }

    public void noDamage(bool on) {
        invulnerable = on;
    }

    void takeDamage(int damage) {
        Debug.Log("hit's taken " + gameObject.name);
        // Direct path used by ApplyDamage. Death is checked elsewhere.
        if (lastHit()>cooldown && !invulnerable){
            health -= damage;
            counter = Time.frameCount;
            notifyAll();
            onHitNotify();
        }

    }

    public void HealthUp() {
        // Capped at healthLimit. Listeners are notified even when health is already full.
        if (health < healthLimit) {
            health += 1;
            spawnObject(healthUpFlare, 0, 0);
        }
        else { 
            
        }
        notifyAll();
    }

    void spawnObject(GameObject spawnObj, float xLoc, float yLoc) {
        Instantiate(spawnObj, transform.position + new Vector3(xLoc, yLoc), transform.rotation);
    }

    /// <summary>
    /// Only objects with a life count. The other side gets this life in its buffer, but only this
    /// side is armed here; the other applies it once its own contact arms it.
    /// </summary>
    void collideRegister(GameObject obj) {
        life objLife = obj.GetComponent<life>();
        
        if (objLife != null)
        { 
            objLife.collideRegisterHandshake(this);
            addBuffer(objLife);
            buffer = registerDamage;
        }
    }   
    
    public void collideRegisterHandshake(life lifeObj) {
        addBuffer(lifeObj);
    }

    void addBuffer(life lifeObj) {
        // One entry per attacker per step, so Stay and Enter in the same step do not double the
        // damage.
        if (damageBuffer.IndexOf(lifeObj) == -1)
        {
            damageBuffer.Add(lifeObj);
            Debug.Log(gameObject.name + " addbuffer register: " + lifeObj.damage);
        }
    }

    void dealBufferDamage(){
        // Buffered damage is summed into one hit; e.g. two contacts of damage 1 take health from 3
        // to 1. Within the cooldown the contact counts as a glance.
        if (lastHit() > cooldown && !invulnerable) {
            foreach (life nLife in damageBuffer) {
                health -= nLife.damage;
                Debug.Log(gameObject.name + " dealbufferdamage register: " + nLife.damage);
			}
            onHitNotify();
            onHitCallbackNotify();

            counter = Time.frameCount;
        }
        else {
            onGlanceCallbackNotify();
        }
        notifyAll();
    }

    void clearBuffer() {
        damageBuffer.Clear();
    }

    /// <summary>
    /// Sends the current health straight away so a new display starts in sync.
    /// </summary>
    public void notifyMe(GameObject obj){
        notificationObjects.Add(obj);
        obj.SendMessage("HealthNotify", health);
    }

    public void onHitNotifyMe(GameObject obj){
        onHitObjects.Add(obj);
    }

    void onHitNotify(){
        foreach (GameObject obj in onHitObjects) { 
            obj.SendMessage("OnHitNotify", health);
        }

    }

    void notifyAll(){
        foreach (GameObject obj in notificationObjects) {
            obj.SendMessage("HealthNotify", health);
        }
    }

    public delegate void deathCallback(life lifeObj);
    public delegate void notifyCallback(life lifeObj);
    
    /// <summary>
    /// Raised as a glance from an attack.
    /// </summary>
    /// <param name="lifeobj">Lifeobj.</param>
    public delegate void glanceCallback(life lifeobj);
    
    /// <summary>
    /// Raised when life takes damage.
    /// </summary>
    /// <param name="lifeobj">Lifeobj.</param>
    public delegate void hitCallback(life lifeObj);


    public void onDeathCallbackRegister(deathCallback callbackFunc){
        // A callback that is already registered is not added again.
        if (onDeathCallbacks.IndexOf(callbackFunc) == -1) {
            onDeathCallbacks.Add(callbackFunc);
        }
    }

    public void onDeathCallbackNotify(){
        foreach (deathCallback callback in onDeathCallbacks) {
            callback(this);
        }
    }

    public void onGlanceCallbackRegister(glanceCallback glanceFunc) {
        
        // GetInvocationList cannot be called on a null delegate, so the first handler is assigned
        // directly. Later handlers are each added once.
        if (glanceCallbacks == null) {
            glanceCallbacks = glanceFunc;
        }
        else if (!glanceCallbacks.GetInvocationList().Contains(glanceFunc)) {
            glanceCallbacks += glanceFunc;
        }
    }

    public void onGlanceCallbackNotify(){
        if (glanceCallbacks != null) {
            glanceCallbacks(this);
        }
    }

    public void onHitCallbackRegister(hitCallback hitFunc) {
        if (hitCallbacks == null) {
            hitCallbacks = hitFunc;
        } else if (!hitCallbacks.GetInvocationList().Contains(hitFunc)) {
            hitCallbacks += hitFunc;
        }
    }

    public void onHitCallbackNotify(){
        if (hitCallbacks != null) {
            hitCallbacks(this);
        }
    }


    /// <summary>
    /// A receiving life answers ApplyDamageHandshake by hitting this object with its own damage,
    /// and ApplyDamage by taking this object's damage.
    /// </summary>
    void collideDamage(GameObject obj) {
        // seek contact of damageable object. Hence it'll call the functions below
        obj.SendMessage("ApplyDamageHandshake", this, SendMessageOptions.DontRequireReceiver);
        obj.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
        checkDeath();
    }
    
    //Intentionally two functions. One is for triggering onDamaged, the other is for onDamagedNotifier;
    public void ApplyDamageHandshake(life obj){
        // The sender takes this object's damage value, so the exchange goes both ways.
        obj.ApplyDamage(damage);
    }

    public void ApplyDamage(int damage){
        takeDamage(damage);
        // Announced on the damaged object itself; no receiver is required.
        gameObject.SendMessage("onDealDamage", SendMessageOptions.DontRequireReceiver);
    }
}
