/*
 * Lets the player pick up this armor by pressing E within pickUpRange, which calls Player.Equip.
 * WakeUp hides the armor, moves it onto the owner, parents it there and registers its dice with
 * GameManager under "ARM". Unequip shows it again, drops it on the Board with a random push and
 * removes the dice. A half-second delayed Pickable then allows pickup again.
 */
using UnityEngine;

public class Armor : MonoBehaviour {
	Rigidbody2D body;
	public float pickUpRange = 1;
	public bool canPick = true;
	public GameObject dice;
	
	void Start(){
		if(EditorManager.instance){
			gameObject.GetComponent<Armor>().enabled = false;
			return;
		}
		body = gameObject.GetComponent<Rigidbody2D>();
	}
	
	void Update () {	
		if(GameObject.FindGameObjectWithTag("Player") == null)	return;
			
		Vector2 dis = transform.position - GameObject.FindGameObjectWithTag("Player").transform.position;
		if(canPick && dis.magnitude <= pickUpRange && Input.GetKeyDown(KeyCode.E)){
			GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().Equip(gameObject);
		}
	}
	
	public void Unequip(){
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		transform.SetParent(GameObject.Find("Board").transform);
		
		// Each axis gets an integer force from -300 to 299, so the drop direction and strength
		// vary.
		body.AddForce(new Vector2(Random.Range(-300,300), Random.Range(-300,300)));
		Invoke("Pickable", 0.5f);
		
		if(dice)
			GameManager.instance.GetComponent<GameManager>().RemoveDice("ARM");
	}
	
	public void WakeUp(GameObject owner){
		// The canPick guard makes a repeated WakeUp do nothing until Pickable has run after an
		// Unequip.
		if(canPick == false)	return;
		canPick = false;
		GetComponent<SpriteRenderer>().enabled = false;
		transform.position = owner.transform.position;
		transform.SetParent(owner.transform);
		
		if(dice){
			GameManager.instance.GetComponent<GameManager>().AddDice("ARM",dice);
		}
	}
	
	void Pickable(){
		canPick = true;
	}
}
