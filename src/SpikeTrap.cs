/*
 * A rotating spike trap that arms when a player or monster stays in its trigger and extends after
 * readyTime. While launched it damages either one for 0.5 seconds, then resets. Damage pushes the
 * victim away from the trap centre with HitForce.
 */
using UnityEngine;

public class SpikeTrap : MonoBehaviour
{
    public GameObject Ready;
    public GameObject Spike;
    public GameObject Blood;

    public float readyTime = 0.8f;
    private bool launched = false;
    private bool canLaunch = true;

    public int attack = 1;
    public int HitForce = 300;

    private void Start()
    {
        if (EditorManager.instance)
        {
            gameObject.GetComponent<SpikeTrap>().enabled = false;
            return;
        }
    }

    private void Update()
    {
        transform.Rotate(Vector3.forward, 1f);
    }

    private void OnTriggerStay2D(Collider2D mover)
    {
        if ((mover.gameObject.CompareTag("Player")||mover.gameObject.CompareTag("Monster"))&&canLaunch)
        {
            Ready.SetActive(true);
            canLaunch = false;
            Invoke("Launch", readyTime);

        }

        if (mover.gameObject.CompareTag("Player") && launched)
        {
            // Direction runs from trap to victim, so a trap at (0,0) and a player at (1,0) gives
            // (1,0).
            Vector2 hitDirection = mover.transform.position - transform.position;
            mover.GetComponent<Player>().GetDamage(attack, hitDirection, HitForce);
            Blood.SetActive(true);
        }

        if (mover.gameObject.CompareTag("Monster") && launched)
        {
            Vector2 hitDirection = mover.transform.position - transform.position;
            mover.GetComponent<MonsterAI>().GetDamage(attack, hitDirection, HitForce);
            Blood.SetActive(true);
        }

    }

    private void Launch()
    {
        Ready.SetActive(false);
        Spike.SetActive(true);
        launched = true;
        // Unlaunch clears both flags so the next stay can arm the trap again.
        Invoke("Unlaunch", 0.5f);
    }

    private void Unlaunch()
    {
        Spike.SetActive(false);
        Blood.SetActive(false);
        canLaunch = true;
        launched = false;
    }
}
