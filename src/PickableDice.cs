/*
 * A world pickup: pressing E within pickUpRange of the player, measured in x and y only, adds a
 * "NONE"-type die through GameManager and destroys the pickup.
 */
using UnityEngine;

public class PickableDice : MonoBehaviour {
    public GameObject dice;
    public float pickUpRange = 1f;

	// Use this for initialization
	void Start () {
        // Disabled while EditorManager.instance exists.
        if(EditorManager.instance)
        {
            this.gameObject.GetComponent<PickableDice>().enabled = false;
            return;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (GameObject.FindGameObjectWithTag("Player") == null)
        {
            return;
        }

        float distance = ((Vector2)(transform.position - GameObject.FindGameObjectWithTag("Player").transform.position)).magnitude;


        if (distance <= pickUpRange && Input.GetKeyDown(KeyCode.E))
        {
            // "NONE" dice fit any slot in Dice.
            GameManager.instance.GetComponent<GameManager>().AddDice("NONE", dice);
            Destroy(this.gameObject);
        }
	}
}
