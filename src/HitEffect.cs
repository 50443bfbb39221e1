/*
 * Short-lived effect that destroys itself after timeBeforedestroy seconds. It can parent to its
 * target so it moves with it, and can tilt by a random -90 to 89 degrees.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour {
	public GameObject target;
	public float timeBeforedestroy = 1f;
	public bool follow = true;
	public bool rotate = true;
	Vector3 distance;
	
	void Start(){
		Invoke("itIsTime", timeBeforedestroy);
		if(target && follow){
			this.transform.SetParent(target.transform);
		}
		if(rotate){
			this.transform.Rotate(0,0,Random.Range(-90,90));
		}
	}
	
	void itIsTime(){
		Destroy(gameObject);
	}
}
