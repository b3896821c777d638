/*
 * Animator-driven shooter that mirrors its direction into the Animator's Right bool. When Fire
 * runs it spawns its bullet and tells its parent through fireDone.
 */
using UnityEngine;

[AddComponentMenu("APB/Legacy/Fly")]
public class fly : MonoBehaviour {
	Animator anim;
	public GameObject bullet;
	public Direction currentDirection;
	public enum Direction{right, left};
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		ChangeDirection(currentDirection);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Pause()
	{
		anim.SetTrigger("Stop");
	}

	public void Fire()
	{
		Instantiate(this.bullet, transform.position, transform.rotation);
		// The parent must exist and have a fireDone receiver, since this SendMessage requires one.
		transform.parent.SendMessage("fireDone");
	}

	void ChangeShoot(bool newShoots)
	{
		anim.SetBool("Shoots", newShoots);
	}

	void ChangeDirection (Direction newDirection)
	{
		currentDirection = newDirection;
		if (newDirection == Direction.right) 
		{
			anim.SetBool("Right", true);
		} else {
			anim.SetBool("Right", false);	
		}
	}
}
