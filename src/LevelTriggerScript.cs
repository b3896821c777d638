/*
 * Holds a level animator still while a collider tagged Front is inside this trigger, and can bring
 * in the boss bar on entry. The animator resumes when that collider leaves or when PopperDeath is
 * called.
 */
using UnityEngine;


[AddComponentMenu("APB/Legacy/Level Trigger")]
public class LevelTriggerScript : MonoBehaviour {
	public Animator animationController; 
	public Animator uiController;

	public bool bossBarEnter; 
	public int childCount = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.tag == "Front"){
            PauseAnimation();

            if(bossBarEnter){
                uiController.SetTrigger("BossBarEnter");
            }
		}
	}
    void OnTriggerExit2D(Collider2D coll){
        if(coll.tag == "Front"){ 
            PlayAnimation();
            // The exit trigger is sent even when bossBarEnter is false and the bar was never
            // brought in.
            uiController.SetTrigger("BossBarExit");
        }
    }

	public void PopperDeath(){
		PlayAnimation ();
	}

	public void  PauseAnimation(){
        animationController.speed = 0f;
    }
   public void  PlayAnimation(){
		animationController.speed = 1f;
    }
}
