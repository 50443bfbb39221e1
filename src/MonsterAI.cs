/*
 * A monster on the board. It faces the player and walks toward them, attacks with its weapon within
 * attackRange, and takes damage as the player does, without defence, until it dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterAI : MonoBehaviour
{
    public int HP = 3;
    public float speed = 2;
    public float attackRange = 4;
    public bool dead;

    public GameObject handBack;
    public GameObject handFront;
    public GameObject handRight;
    public GameObject handLeft;

    /// <summary>
    /// Hand objects in the order back, right, front, left, as Player keeps them.
    /// </summary>
    public List<GameObject> setList = new List<GameObject>();

    private GameObject weapon;
    private bool hitted;
    private Rigidbody2D body;

    private void Awake()
    {
        setList.Add(handBack);
        setList.Add(handRight);
        setList.Add(handFront);
        setList.Add(handLeft);
        body = GetComponent<Rigidbody2D>();
    }

    public void Equip(GameObject newWeapon)
    {
        weapon = newWeapon;
        weapon.GetComponent<WeaponManager>().WakeUp(gameObject);
    }

    void Update()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (dead || player == null)
        {
            return;
        }

        // Faces the player along the larger axis: 0 up, 1 right, 2 down, 3 left.
        Vector2 toward = player.transform.position - transform.position;
        int state;
        if (Mathf.Abs(toward.y) >= Mathf.Abs(toward.x))
        {
            state = toward.y > 0 ? 0 : 2;
        }
        else
        {
            state = toward.x > 0 ? 1 : 3;
        }

        WeaponManager weaponManager = weapon.GetComponent<WeaponManager>();
        weaponManager.SetWeapon(state);
        if (toward.magnitude <= attackRange)
        {
            weaponManager.Attack(toward);
        }
    }

    void FixedUpdate()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (hitted || dead || player == null)
        {
            return;
        }

        Vector2 toward = player.transform.position - transform.position;
        body.velocity = toward.normalized * speed;
    }

    /// <summary>
    /// Hits are ignored until Recover runs 0.5 s later; at 0 HP the monster dies.
    /// </summary>
    public void GetDamage(int damage, Vector2 hitDirection, int hitForce)
    {
        if (hitted == false)
        {
            HP = HP - damage;
            hitted = true;
            body.AddForce(hitDirection.normalized * hitForce);
            Invoke("Recover", 0.5f);

            if (HP <= 0)
            {
                Death();
            }
        }
    }

    void Recover()
    {
        hitted = false;
    }

    void Death()
    {
        dead = true;
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject, 1f);
    }
}
