/*
 * On player entry, spawns a copy of trap at position under Board, and removes itself unless repeat
 * is set.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public GameObject trap;
    public bool repeat;

    public GameObject position;

    private void OnTriggerEnter2D(Collider2D mover)
    {
        if (mover.gameObject.CompareTag("Player"))
        {
            GameObject temp = Instantiate(trap, position.transform.position, trap.transform.rotation) as GameObject;
            // Copies y into z, tying the spawned trap's depth to its vertical position.
            temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y, temp.transform.position.y);
            temp.transform.SetParent(GameObject.Find("Board").transform);
            temp.SetActive(true);

            if (!repeat)
            {
                Destroy(gameObject);
            }
        }
    }
}
