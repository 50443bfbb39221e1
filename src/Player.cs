/*
 * Drives the player from input. Update turns the mouse position into one of four facing states,
 * passes that state to the held weapon, and handles firing, reloading and dropping. FixedUpdate
 * plays a low-health heartbeat, moves the body, and plays footsteps. Equip, GetDamage and Death
 * change the shared equipment list, weapon, HP and freeze flags. The claw is the fallback weapon
 * whenever no other weapon is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// True during the 0.5 s after a hit; it blocks further damage and pauses movement so the
    /// knockback force can act.
    /// </summary>
    public bool hitted;
    public float speed = 5;
    public int HP = 100;
    public int maxHP = 100;
    public bool freeze;
    public bool death;
    
    private Rigidbody2D body;
    private Animator anim;

    public GameObject handBack;
    public GameObject handFront;
    public GameObject handRight;
    public GameObject handLeft;

    public GameObject weaponManager;
    public GameObject armor;
    public GameObject claw;

    /// <summary>
    /// Stored here and handed to every newly equipped weapon, so the value carries over when
    /// weapons are swapped.
    /// </summary>
    public int attack;
    private int defence;

    /// <summary>
    /// Hand objects in the order back, right, front, left; Awake fills the list from the inspector
    /// fields.
    /// </summary>
    public List<GameObject> setList = new List<GameObject>();
    /// <summary>
    /// Cleared by Equip and restored 0.5 s later by CanPick, which limits pickups to one per half
    /// second.
    /// </summary>
    private bool canPick = true;
    /// <summary>
    /// Holds the current weapon (or the claw) plus any armor; GetEquipList returns this same list
    /// rather than a copy.
    /// </summary>
    public List<GameObject> equipList = new List<GameObject>();

    private SoundManager soundManager;
    private AudioSource footstep;
    private AudioSource heartBeat;

    /// <summary>
    /// Found only when a GameManager exists, so in other scenes it stays null and Equip skips
    /// ResetStats.
    /// </summary>
    private DiceMenu _diceMenu;

    private void Awake()
    {
        setList.Add(handBack);
        setList.Add(handRight);
        setList.Add(handFront);
        setList.Add(handLeft);
    }

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        // With no weapon assigned in the inspector, the player starts with the claw, and the claw
        // is added to the equipment list.
        if (weaponManager == null)
        {
            equipList.Add(claw);
            weaponManager = claw;
        }

        soundManager = SoundManager.instance.GetComponent<SoundManager>();

        if (GameManager.instance)
        {
            _diceMenu = GameObject.Find("DiceMenu").GetComponent<DiceMenu>();
        }
    }
    
    void Update()
    {
        // Once dead, the player ignores all input until Reborn clears the flag.
        if (death)
        {
            return;
        }

        int state = SetState();

        if (weaponManager)
        {
            weaponManager.GetComponent<WeaponManager>().SetWeapon(state);
        }
        
        if (weaponManager)
        {
            if (Input.GetButton("Fire1"))
            {
                // Shifts the aim vector before it is passed to Attack.
                Vector3 weaponOffset = new Vector3(-0.2f, 0.3f, 0);
                Vector3 attackDirection = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position + weaponOffset;
                if (weaponManager.GetComponent<WeaponManager>().Attack(attackDirection))
                {
                    anim.SetTrigger("attack");
                }
            }
            else //脱掉click自动循环的bug
            {
                soundManager.claw.loop = false;
                soundManager.blade.loop = false;
                soundManager.gunshot.loop = false;
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                weaponManager.GetComponent<WeaponManager>().Reload();
            }

            // Dropping the claw is not allowed; the return also ends the rest of this frame's
            // Update.
            if (Input.GetKeyDown(KeyCode.G))
            {
                if (weaponManager == claw)
                {
                    return;
                }
                else
                {
                    // The dropped weapon leaves the list and the claw takes its place, so the list
                    // always holds exactly one weapon.
                    equipList.Remove(weaponManager);
                    weaponManager.GetComponent<WeaponManager>().Unequip();
                    claw.SetActive(true);
                    weaponManager = claw;
                    equipList.Add(claw);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // With maxHP 100, the heartbeat starts when HP falls to 19 or below. The heartBeat field
        // doubles as a "playing" flag, so Play is called only once.
        if (HP < (maxHP * 0.2))
        {
            if (heartBeat == null)
            {
                heartBeat = soundManager.heartbeat;
                heartBeat.volume = 13;
                heartBeat.Play();
            }
        }
        else if (heartBeat != null)
        {
            soundManager.heartbeat.Stop();
            heartBeat = null;
        }
        
        // While hitted, velocity is not overwritten, so the impulse from GetDamage can push the
        // body.
        if (hitted)
        {
            return;
        }
        
        if (freeze)
        {
            body.velocity = Vector2.zero;
            return;
        }
        else
        {
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            Vector2 direction = new Vector2(horizontal, vertical);
            // Normalising gives the same speed diagonally as straight, and any nonzero axis input
            // moves at full speed.
            body.velocity = direction.normalized * speed;

            if (body.velocity != Vector2.zero)
            {
                anim.SetBool("walk", true);
            }
            else
            {
                anim.SetBool("walk", false);
            }

            // The footstep field doubles as a "playing" flag, so playFootstep starts the sound
            // only once per walk; clearing it lets the next walk restart the sound.
            if (horizontal != 0 || vertical != 0)
            {
                playFootstep();
            }
            else
            {
                if (footstep)
                {
                    footstep.Stop();
                }
                
                footstep = null;
            }

            // Copies y into z so the player's depth follows its vertical position.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        }
    }

    private void playFootstep()
    {
        if (footstep == null)
        {
            footstep = soundManager.footstep;
            footstep.Play();
        }
    }

    /// <summary>
    /// Maps the mouse direction to a facing state: 0 up, 1 right, 2 down, 3 left. The 46° cones
    /// overlap slightly and the first match wins, so aiming along (1,1), which is 45° from up,
    /// gives 0. Changing state also clears the walk flag.
    /// </summary>
    private int SetState()
    {
        Vector3 lookDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

        if (Vector2.Angle(lookDir, Vector2.up) <= 46)
        {
            if (anim.GetInteger("state") != 0)
            {
                anim.SetInteger("state", 0);
                anim.SetBool("walk", false);
            }
            return 0;
        }
        else if (Vector2.Angle(lookDir, Vector2.right) <= 46)
        {
            if (anim.GetInteger("state") != 1)
            {
                anim.SetInteger("state", 1);
                anim.SetBool("walk", false);
            }
            return 1;
        }
        else if (Vector2.Angle(lookDir, Vector2.down) <= 46)
        {
            if (anim.GetInteger("state") != 2)
            {
                anim.SetInteger("state", 2);
                anim.SetBool("walk", false);
            }
            return 2;
        }
        else
        {
            if (anim.GetInteger("state") != 3)
            {
                anim.SetInteger("state", 3);
                anim.SetBool("walk", false);
            }
            return 3;
        }
    }

    /// <summary>
    /// Applies damage minus defence; for example, 10 damage against 3 defence removes 7 HP. Hits
    /// are ignored until Recover runs 0.5 s later.
    /// </summary>
    public void GetDamage(int damage, Vector2 hitDirection, int hitForce)
    {
        if (hitted == false)
        {
            HP = HP - Mathf.Max(damage - defence, 0);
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

    /// <summary>
    /// A weapon replaces the current one, which is either unequipped or, if it is the claw, hidden.
    /// Armor replaces any old armor. Every call that passes the cooldown starts a new cooldown and
    /// resets the dice stats, even when the tag matches neither branch.
    /// </summary>
    public void Equip(GameObject newEquipment)
    {
        if (canPick == false)
        {
            return;
        }
        
        if (newEquipment.tag == "Weapon")
        {
            if (newEquipment.GetComponent<WeaponManager>().canPick == false)
            {
                return;
            }

            if (weaponManager != claw)
            {
                equipList.Remove(weaponManager);
                weaponManager.GetComponent<WeaponManager>().Unequip();
            }
            else
            {
                equipList.Remove(claw);
                claw.SetActive(false);
            }

            weaponManager = newEquipment;
            equipList.Add(newEquipment);
            // WakeUp gets this player before SetAttack is called, so the new weapon learns its
            // owner before it receives the attack value.
            weaponManager.GetComponent<WeaponManager>().WakeUp(gameObject);
            weaponManager.GetComponent<WeaponManager>().SetAttack(attack);
        }

        if (newEquipment.tag == "Armor")
        {
            if (newEquipment.GetComponent<Armor>().canPick == false)
            {
                return;
            }

            if (armor != null)
            {
                equipList.Remove(armor);
                armor.GetComponent<Armor>().Unequip();
            }
            
            equipList.Add(newEquipment);
            armor = newEquipment;
            armor.GetComponent<Armor>().WakeUp(gameObject);
        }

        canPick = false;
        Invoke("CanPick", 0.5f);
        
        if (_diceMenu)
        {
            _diceMenu.ResetStats();
        }
    }

    private void CanPick()
    {
        canPick = true;
    }

    /// <summary>
    /// Disables the collider and freezes the body so nothing else can hit or move the player, then
    /// shows the game-over menu after 1.5 s.
    /// </summary>
    public void Death()
    {
        HP = 0;
        freeze = true;
        death = true;
        anim.SetTrigger("death");
        gameObject.GetComponent<Collider2D>().enabled = false;
        body.velocity = Vector2.zero;
        
        soundManager.death.Play();
        soundManager.PlayDeathBGM();
        soundManager.footstep.Stop();
        footstep = null;
        soundManager.heartbeat.Stop();
        
        Invoke("DeathMenu", 1.5f);
    }

    void DeathMenu()
    {
        if (GameManager.instance)
        {
            GameManager.instance.ShowGameoverMenu();
        }
    }

    public List<GameObject> GetEquipList()
    {
        return equipList;
    }

    /// <summary>
    /// Also updates the weapon currently held, because Equip passes attack to a weapon only when it
    /// is picked up.
    /// </summary>
    public void SetAttack(int a)
    {
        attack = a;
        weaponManager.GetComponent<WeaponManager>().SetAttack(attack);
    }

    public void SetDefence(int d)
    {
        defence = d;
    }

    /// <summary>
    /// Restores HP to its maximum and reverses the death flags and the collider state.
    /// </summary>
    public void Reborn()
    {
        HP = maxHP;
        freeze = false;
        death = false;
        anim.SetTrigger("reborn");
        gameObject.GetComponent<Collider2D>().enabled = true;
    }
}
