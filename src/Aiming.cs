/*
 * Turns this object's forward vector toward the mouse on each physics step while its root is
 * tagged Player and onlyOnFire is off; Target applies the same turn to a direction it is given.
 */
using UnityEngine;


public class Aiming : MonoBehaviour {
	public Vector3 forward;
	public bool onlyOnFire;

	void Start(){
		if(EditorManager.instance){
			gameObject.GetComponent<Aiming>().enabled = false;
			return;
		}
	}
	
	void FixedUpdate () {
		if(gameObject.transform.root.tag != "Player")
			return;
		
		if(onlyOnFire)
			return;
		
		Vector3 targetDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		// Zeroing z keeps the turn flat in the 2D plane.
		targetDir.z = 0.0f;
		
		gameObject.transform.rotation = Quaternion.FromToRotation(forward,targetDir);
		
	}
	
	public void Target(Vector3 dir){
		transform.rotation = Quaternion.FromToRotation(forward,dir);
	}
}
