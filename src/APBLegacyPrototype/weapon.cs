/*
 * Player weapon that spawns bullet prefabs and a muzzle flare at fixed offsets from its own
 * transform, with one shared fire_timer limiting the rate. It also keeps a bomb count and mirrors
 * it to a bombs UI. Start fills in missing references: it finds the UI by scene name, and the
 * second bullet pair falls back to the first, so patterns that use currentWeapon2 still have a
 * prefab. weaponSwap switches both current prefabs together between the plain and lit sets. The
 * magic delegates are public hooks, and Start assigns only magicUp.
 */
using UnityEngine;
///Deprecated library, used before this implementation
namespace APBLegacyPrototype {
	[AddComponentMenu("APB/Legacy/Player Weapon")]
	public class weapon : MonoBehaviour {
		public GameObject bullet, bulletLit, bullet2, bulletLit2, 
		flare, scoreUpFlare, bombUpFlare, weaponUpFlare, bomb, bombUI;
		/// <summary>
		/// Earliest Time.time, in seconds, at which the next shot may spawn. All three patterns
		/// share it, so with a cooldown of 0.13 a shot at 2.00 blocks every pattern until after
		/// 2.13.
		/// </summary>
		float fire_timer;
		public float 	fire_cooldown = 0.13f, 
		bomb_cooldown = 0.5f;
		public int bombCount = 3, bombLimit = 5; 
		GameObject currentWeapon, currentWeapon2;
		public delegate void MagicUp();
		public delegate void MagicDown();
		public MagicDown magicDown;
		public MagicUp magicUp;

		delegate void Fire(); 
		//deprecated;
		Fire fire;
			
		// Use this for initialization
		void Start () {
			if(bombUI == null) {
				bombUI = GameObject.Find("Bombs");
			}
			if (bullet2 == null) {
				bullet2 = bullet;
			}
			if (bulletLit2 == null) {
				bulletLit2 = bulletLit;
			}
			currentWeapon = bullet;
			currentWeapon2 = bullet2;
			magicUp = magicUpThree;
		}

		void BombUpdate(){
			if (bombUI != null) {
				// The object in bombUI must carry a bombsUI component.
				bombUI.GetComponent<bombsUI>().UpdateBombs(bombCount);
			}
		}
		// powerUp's "BombUp": one more bomb, up to bombLimit.
		public void BombUp(){
			// At bombLimit the count stays the same and no flare spawns, but the UI is still
			// refreshed.
			if (bombCount < bombLimit) {
				bombCount++;
				spawnObject(bombUpFlare, 0, 0);
			}
			BombUpdate();
		}
		public void magicUpMessage(){
			// Start hands magicUp to magicUpThree; invoking a null delegate would throw.
			magicUp ();
		}

		public void magicDownMessage(){
			// Start sets only magicUp, so magicDown must be assigned before this message arrives.
			magicDown ();
		}

		void fireOne () //just forward
		{
			if(Time.time > fire_timer){
				Vector3 bulletModifierVector = new Vector3(0, 0.15f, 0);
				Instantiate(currentWeapon, transform.position + bulletModifierVector, transform.rotation);
				
				Vector3 offset = new Vector3(0, 0.15f, 1);
				Instantiate(flare, offset + transform.position, transform.rotation);
				fire_timer = Time.time + fire_cooldown;
			}
		}
		
		void fireTwo () //diverged
		{
			if(Time.time > fire_timer){
				// Two parallel bullets, 0.08 units apart horizontally.
				Vector3 bulletOne = new Vector3(0.04f, 0.15f, 0);
				Vector3 bulletTwo = new Vector3(-0.04f, 0.15f, 0);
				Instantiate(currentWeapon2, transform.position + bulletOne, transform.rotation);
				Instantiate(currentWeapon2, transform.position + bulletTwo, transform.rotation);
				
				Vector3 offset = new Vector3(0, 0.15f, 1);
				Instantiate(flare, offset + transform.position, transform.rotation);
				fire_timer = Time.time + fire_cooldown;
			}
		}
		
		void fireThree () //diverged
		{
			if(Time.time > fire_timer){
				Vector3 bulletOne = new Vector3(0, 0.15f, 0);
				// The side bullets sit lower than the centre one, at 0.07 against 0.15.
				Vector3 bulletTwo = new Vector3(0.06f, 0.07f, 0);
				Vector3 bulletThree= new Vector3(-0.06f, 0.07f, 0);
				Instantiate(currentWeapon2, transform.position + bulletOne, transform.rotation);
				Instantiate(currentWeapon2, transform.position + bulletTwo, transform.rotation);
				Instantiate(currentWeapon2, transform.position + bulletThree, transform.rotation);
				
				Vector3 offset = new Vector3(0, 0.15f, 1);
				Instantiate(flare, offset + transform.position, transform.rotation);
				fire_timer = Time.time + fire_cooldown;
			}
		}

		public void weaponSwap(bool swap){
			// Start copies bulletLit into an empty bulletLit2, so checking bulletLit alone covers
			// both lit prefabs.
			if (swap && bulletLit != null) {
				currentWeapon = bulletLit;
				currentWeapon2 = bulletLit2;
			} else {
				currentWeapon = bullet;
				currentWeapon2 = bullet2;
			}
		}

		void spawnObject(GameObject spawnObj, float xLoc, float yLoc) {
			// The two-argument Vector3 has z 0, so the spawn offset is flat.
			Instantiate(spawnObj, transform.position + new Vector3(xLoc, yLoc), transform.rotation);
		}

		void magicUpThree ()
		{
			
		}
	}
}
