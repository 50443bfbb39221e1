/*
 * When the player enters, turns off the door's box collider and slides the door toward Location by
 * 0.1 units a frame, disabling this component once within 0.1 units.
 */
using UnityEngine;

public class Trapdoor : MonoBehaviour
{
    public GameObject Door;
    public GameObject Location;

    private bool move = false;

    private void Start()
    {
        if (EditorManager.instance)
        {
            gameObject.GetComponent<Trapdoor>().enabled = false;
            return;
        }
    }

    private void OnTriggerEnter2D(Collider2D mover)
    {
        if (mover.gameObject.CompareTag("Player"))
        {
            Door.GetComponent<BoxCollider2D>().enabled = false;
            move = true;
        }
    }

    private void Update()
    {
        if (move)
        {
            Vector2 tar = Location.transform.position - Door.transform.position;
            if(tar.magnitude < 0.1f)
            {
                // Disabling stops later Updates, but the step below still runs once this frame.
                gameObject.GetComponent<Trapdoor>().enabled = false;
            }

            Door.transform.position += new Vector3(tar.x, tar.y, 0).normalized * 0.1f;
        }
    }
}
