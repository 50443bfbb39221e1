/*
 * Projectile that flies away from its generator at speed and reacts to triggers from walls,
 * monsters and players. Hits on monsters or players deal attack plus addAttack with a push. Every
 * hit stops the blade, spawns the matching effect and, when destroyAfterHit is set, destroys it.
 * With selfDestroy, the blade also removes itself after timeBeforeDestroy.
 */
using UnityEngine;

public class Blade : MonoBehaviour {
	public int attack = 1;
	public int addAttack = 0;
	public float speed = 10;
	public int hitForce = 100;
	public bool destroyAfterHit = true;
	Rigidbody2D body;
	
	public GameObject generator;
	public GameObject hitTarget_omit;
	public GameObject hitWall_omit;
	
	public float timeBeforeDestroy = 1f;
	public bool selfDestroy = false;
	
	void Start(){
		body = gameObject.GetComponent<Rigidbody2D>();
		if(body){
			// The velocity points from the generator's position to the blade's spawn point, so the
			// blade moves outward from the weapon.
			body.velocity = (transform.position - generator.transform.position).normalized * speed;
		}
		
		if(selfDestroy){
			Invoke("Stop", timeBeforeDestroy);
		}
	}
	
	void OnTriggerEnter2D(Collider2D mover){
	
		if(generator != null)
		{
			// Skips the generator's parent, so the wielder is never hit by its own blade.
			if (mover.transform == generator.transform.parent)
				return;
		}
		
		if(mover.tag == "Wall"){
			Hit(mover.gameObject, hitWall_omit);
		}
		
		if(mover.tag == "Monster"){
			Vector2 toward = mover.transform.position - transform.position;
			// The damage adds the owner's bonus; for example, attack 1 with addAttack 2 deals 3.
			mover.GetComponent<MonsterAI>().GetDamage(attack + addAttack, toward, hitForce);
			Hit(mover.gameObject, hitTarget_omit);
		}
		
		if(mover.tag == "Player"){
			Vector2 toward = mover.transform.position - transform.position;
			mover.gameObject.GetComponent<Player>().GetDamage(attack + addAttack, toward, hitForce);
			Hit(mover.gameObject, hitTarget_omit);
		}
	}
	
	void Hit(GameObject Target, GameObject effect){
		if(body){
			body.velocity = Vector2.zero;
		}
		if(effect){
			// The effect copy takes the template's own position and rotation, and HitEffect
			// receives the struck object so it can follow it.
			GameObject newEffect = Instantiate(effect, effect.transform.position, effect.transform.rotation) as GameObject;
			if(newEffect.GetComponent<HitEffect>()){
				newEffect.GetComponent<HitEffect>().target = Target;
			}
			newEffect.SetActive(true);
		}
		if(destroyAfterHit){
			Stop();
		}
	}
	
	void Stop(){
		Destroy(gameObject);
	}
}
