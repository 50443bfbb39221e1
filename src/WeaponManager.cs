/*
 * Runs a weapon with four directional visual sets, ammo, an attack cooldown and pickup. Start
 * records each set's rotation, then equips the weapon to a parent Player or Monster, or calls
 * WakeUp directly when def is set. SetWeapon shows the set for a facing index. Attack aims,
 * schedules Fire after attackPrepare and CoolDown after fireRate, and spends ammo, starting Reload
 * at zero. WakeUp moves the sets under the owner's setList slots; Unequip brings them back, drops
 * the weapon on the Board and allows pickup again half a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {
	public bool def;
	public GameObject BackSet;
	public GameObject RightSet;
	public GameObject FrontSet;
	public GameObject LeftSet;
	public GameObject dice;
	GameObject activeset;
	
	List<GameObject> sets = new List<GameObject>();
	List<Quaternion> setRotate = new List<Quaternion>();
	public GameObject Blade;
	public Vector3 forward;
	
	public float attackPrepare;
	public float attackRange = 1f;
	public float fireRate = 1f;
	
	bool canAttack = true;
	public float reloadTime;
	public int magazineSize = 1;
	public int ammoCount;
	public float pickUpRange = 1;
	public bool canPick = true;
	public GameObject fireEffect_omit;
	public GameObject reloadEffect_omit;
	
	Rigidbody2D body;
	public bool reloading;
	
	void Start(){
		if(EditorManager.instance){
			gameObject.GetComponent<WeaponManager>().enabled = false;
			return;
		}
		ammoCount = magazineSize;
		
		activeset = RightSet;
		
		// The lists hold back, right, front and left at indices 0 to 3, matching SetWeapon's cases
		// and the owner's setList slots; Unequip restores the rotations saved in setRotate.
		sets.Add(BackSet);
		setRotate.Add(BackSet.transform.rotation);
		sets.Add(RightSet);
		setRotate.Add(RightSet.transform.rotation);
		sets.Add(FrontSet);
		setRotate.Add(FrontSet.transform.rotation);
		sets.Add(LeftSet);
		setRotate.Add(LeftSet.transform.rotation);
		
		body = gameObject.GetComponent<Rigidbody2D>();
		
		if(transform.parent != null){
			GameObject obj = transform.parent.gameObject;
			// With def set, WakeUp attaches the weapon to its parent at once, whatever the
			// parent's tag.
			if(def){
				WakeUp(obj);
				return;
			}
			if(obj.tag == "Player"){
				obj.GetComponent<Player>().Equip(gameObject);
			}
			if(obj.tag == "Monster"){
				obj.GetComponent<MonsterAI>().Equip(gameObject);
			}
		}
	}
	
	void Update () {	
		// Pickup works like Armor's: pressing E near the player calls Player.Equip, but only while
		// canPick is true.
		if(GameObject.FindGameObjectWithTag("Player") == null || canPick == false)	return;
		
		Vector2 dis = transform.position - GameObject.FindGameObjectWithTag("Player").transform.position;
		if(canPick && dis.magnitude <= pickUpRange && Input.GetKeyDown(KeyCode.E)){
			GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().Equip(gameObject);
		}
	}
	
	public void SetWeapon(int state){
	
		GameObject newset = null;
		
		// Indices 0 to 3 choose back, right, front and left.
		switch(state){
			case 0:
				newset = BackSet;
				break;
			case 1:
				newset = RightSet;
				break;
			case 2:
				newset = FrontSet;
				break;
			case 3:
				newset = LeftSet;
				break;
		}

		// Only one set is active at a time; the old set is hidden before the new one is shown.
		if(activeset != newset){
			activeset.SetActive(false);
			activeset = newset;
			activeset.SetActive(true);
		}
		
		transform.position = activeset.transform.position;
	}
	
	public bool Attack(Vector3 dir){
		// A refused attack returns false. For example, with magazineSize 3 the third attack drops
		// ammo to 0 and starts Reload, and attacks are then refused until FinishReload runs after
		// reloadTime. Each attack also blocks the next one until CoolDown runs fireRate seconds
		// later.
		if(canAttack && !reloading){
		
			Aim(dir);
			Invoke("Fire", attackPrepare);
			canAttack = false;
			Invoke("CoolDown", fireRate);
			
			// The pre-decrement counts this shot before the test.
			if(--ammoCount <= 0){
				Reload();
			}
			
			if(activeset.GetComponent<Animator>())
				activeset.GetComponent<Animator>().SetTrigger("attack");
			
			return true;
		}
		
		return false;
	}
	
	public void Fire(){
		// Fire runs attackPrepare seconds after Attack, so a monster that died in between does not
		// fire.
		if(transform.parent.tag == "Monster" && transform.parent.GetComponent<MonsterAI>().dead){
			return;
		}
		
		if(fireEffect_omit){
			GameObject effect = Instantiate(fireEffect_omit, fireEffect_omit.transform.position, fireEffect_omit.transform.rotation) as GameObject;
			effect.SetActive(true);
		}
		
		// The Blade template is copied at its own pose and parented to Board, so the shot moves on
		// its own and not with the weapon.
		GameObject blade = Instantiate(Blade, Blade.transform.position, Blade.transform.rotation) as GameObject;
		blade.transform.SetParent(GameObject.Find("Board").transform);
		blade.SetActive(true);
	}
	
	void Aim(Vector3 dir){
		dir.z = 0;

		transform.rotation = Quaternion.FromToRotation(forward,dir);
		
		if(activeset.GetComponent<Aiming>()){
			activeset.GetComponent<Aiming>().Target(dir);
		}
	}
	
	void CoolDown(){
		canAttack = true;
	}
	
	public void Reload(){
		// Returning early when the magazine is full means reloading never becomes true, so attacks
		// are not blocked.
		if(ammoCount == magazineSize)
			return;
		reloading = true;
		Invoke("FinishReload", reloadTime);
		if(reloadEffect_omit){
			reloadEffect_omit.SetActive(true);
		}
	}
	
	void FinishReload(){
		ammoCount = magazineSize;
		reloading = false;
		if(reloadEffect_omit){
			reloadEffect_omit.SetActive(false);
		}
	}
	
	public void Unequip(){
		// The dice are removed only when a Player holds the weapon, matching WakeUp, which adds
		// them only for a Player.
		if(dice && transform.parent.tag == "Player" && GameManager.instance){
			GameManager.instance.GetComponent<GameManager>().RemoveDice("STR");
		}
		
		activeset.SetActive(false);
		transform.rotation = Quaternion.identity; 
		
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<Collider2D>().enabled = true;
		
		transform.SetParent(GameObject.Find("Board").transform);
		transform.position = new Vector3(transform.position.x, transform.position.y, 998f);
		
		// SetAttack writes the bonus into the Blade template that every later shot copies, so it
		// is cleared here before the next owner.
		Blade.GetComponent<Blade>().addAttack = 0;
		
		// The sets return under the weapon with the rotations saved in Start.
		for(int i = 0; i < 4 ; ++i){
			sets[i].transform.SetParent(transform);
			sets[i].transform.localPosition = Vector3.zero;
			sets[i].transform.rotation = setRotate[i];
		}
		
		body.AddForce(new Vector2(Random.Range(-300,300), Random.Range(-300,300)));
		
		Invoke("Pickable", 0.5f);
	}
	
	public void WakeUp(GameObject owner){
		// canPick stays false from WakeUp until Pickable runs, so a second equip does nothing.
		if(canPick == false) return;
		canPick = false;
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<Collider2D>().enabled = false;
		transform.SetParent(owner.transform);
		transform.localPosition = Vector3.zero;
		
		if(owner.tag == "Player"){
			// Each set i goes into the owner's setList slot i, so the index order must match on
			// both sides.
			for(int i = 0; i < 4 ; ++i){
				sets[i].transform.SetParent(owner.GetComponent<Player>().setList[i].transform);
				sets[i].transform.localPosition = Vector3.zero;
			}
			if(dice && GameManager.instance)
				GameManager.instance.GetComponent<GameManager>().AddDice("STR", dice);
		}
			
		if(owner.tag == "Monster"){
			for(int i = 0; i < 4 ; ++i){
				sets[i].transform.SetParent(owner.GetComponent<MonsterAI>().setList[i].transform);
				sets[i].transform.localPosition = Vector3.zero;
			}
		}
		// The active set is shown only after it has been moved onto the owner.
		activeset.SetActive(true);
	}
	
	void Pickable(){
		canPick = true;
	}
	
	public void SetAttack(int a){
		Blade.GetComponent<Blade>().addAttack = a;
	}
}
