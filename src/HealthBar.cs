/*
 * Each frame, moves the bar's x scale 0.005 toward the HP/maxHP ratio and keeps the end cap at the
 * bar's right edge. Ratios outside 0 to 1 leave the scale unchanged.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {
	public GameObject lifeBar;
	public GameObject lifBarEnd;
	private Player ps;
	public float life = 100;
	
	void Start(){
		ps = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}
	
	void Update(){
		
		// The float cast keeps the ratio fractional for integer values; for example, HP 50 of 100
		// gives 0.5, which a full bar reaches in 100 frames.
		float life = ps.HP / (float)ps.maxHP;
			
		if(life >= 0 && life <= 1){
			if(life < lifeBar.transform.localScale.x){
				lifeBar.transform.localScale = new Vector3(lifeBar.transform.localScale.x - 0.005f, lifeBar.transform.localScale.y, lifeBar.transform.localScale.z);
			}
		}
		
		if(life >= 0 && life <= 1){
			if(life > lifeBar.transform.localScale.x){
				lifeBar.transform.localScale = new Vector3(lifeBar.transform.localScale.x + 0.005f, lifeBar.transform.localScale.y, lifeBar.transform.localScale.z);
			}
		}
		
		float width = lifeBar.GetComponent<SpriteRenderer>().bounds.size.x;
		lifBarEnd.transform.position = new Vector3(lifeBar.transform.position.x + width, lifBarEnd.transform.position.y, lifBarEnd.transform.position.z);
	}
}
