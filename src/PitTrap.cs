/*
 * A floor tile that cracks when the player or another pit touches it, opens into a pit after
 * readyTime, kills a player still on it, then turns solid. Raycasts above and below choose sprites
 * that match neighbouring pits or floor edges.
 */
using UnityEngine;

public class PitTrap : MonoBehaviour
{
    public GameObject Pit;
    public GameObject Broken;
    public GameObject Empty;
    public GameObject Cover;

    public float readyTime = 0.5f;
    private bool onFall = false;
    private bool stop = false;

    private void Start()
    {
        if(EditorManager.instance)
        {
            gameObject.GetComponent<PitTrap>().enabled = false;
            return;
        }
    }

    private void OnTriggerStay2D(Collider2D mover)
    {
        if (stop) { return; }

        // A touching pit chains the collapse, and Falling is scheduled again on every stay frame
        // until stop is set.
        if (mover.gameObject.CompareTag("Player") || mover.gameObject.name.Contains("Pit"))
        {
            Broken.SetActive(true);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            Invoke("Falling", readyTime);
        }

        if (mover.gameObject.CompareTag("Player") && onFall)
        {
            mover.gameObject.GetComponent<Player>().Death();
        }
    }

    private void Falling()
    {
        // Probes 0.2 units up from a point 0.6 above centre, and a pit or front floor found there
        // hides this pit's sprite.
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(0.0f, +.6f, 0.0f), Vector2.up, 0.2f);
        if (!hit) { }
        else if (hit.collider.name.Contains("Pit") || hit.collider.name.Contains("FloorFront"))
        {
            Pit.GetComponent<SpriteRenderer>().enabled = false;
            Empty.SetActive(true);
        }
        Pit.SetActive(true);
        onFall = true;
        Broken.GetComponent<SpriteRenderer>().enabled = false;

        // onFall stays true for 0.1 seconds before Stop makes the collider solid.
        Invoke("Stop", 0.1f);

        RaycastHit2D hit2 = Physics2D.Raycast(transform.position + new Vector3(0.0f, -.6f, 0.0f), Vector2.down, 0.2f);
        if (!hit2) { }
        else if (hit2.collider.name.Contains("FloorFront"))
        {
            Cover.SetActive(true);
        }
    }

    private void Stop()
    {
        stop = true;
        gameObject.GetComponent<Collider2D>().isTrigger = false;
        gameObject.GetComponent<PitTrap>().enabled = false;
    }

}
