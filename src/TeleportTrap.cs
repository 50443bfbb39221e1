/*
 * Catches the player on entry and freezes their control and collider. Each frame it then slides
 * them toward Destination by teleSpeed units, and restores control once they are within 0.1 units.
 */
using UnityEngine;

public class TeleportTrap : MonoBehaviour
{
    public GameObject Destination;
    public float teleSpeed=0.2f;

    private Collider2D playerCol;

    private bool move = false;

    private void Start()
    {
        if (EditorManager.instance)
        {
            gameObject.GetComponent<TeleportTrap>().enabled = false;
            return;
        }
    }

    private void OnTriggerEnter2D(Collider2D mover)
    {
        if (mover.gameObject.CompareTag("Player"))
        {
            playerCol = mover;
            playerCol.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            playerCol.GetComponent<Player>().enabled = false;
            // Disabling the collider keeps the player from colliding with anything along the way.
            playerCol.enabled = false;
            move = true;
        }
    }

    private void Update()
    {
        if (move)
        {
            Vector2 tar = Destination.transform.position - playerCol.transform.position;
            if(tar.magnitude < 0.1f)
            {
                playerCol.GetComponent<Player>().enabled = true;
                playerCol.enabled = true;
                move = false;
                return;
            }

            // Moves a fixed step each frame, so travel time depends on frame rate; for example, a
            // distance of 2 at a speed of 0.2 takes about 10 frames.
            playerCol.transform.position += new Vector3(tar.x, tar.y, 0).normalized * teleSpeed;
        }
    }
}
