/*
 * Owns the dice as its children. RollDice scatters and throws them, and on every physics step
 * ToggleDice marks settled dice as draggable and shows or hides them according to WorldManager's
 * state. isRolling keeps the meshes hidden from a roll until the first die settles, and RollButton
 * checks it before starting another roll.
 */
using UnityEngine;

public class DicePool : MonoBehaviour {
    private WorldManager _wManger;
    public bool isRolling;
    public ForceMode forceMode; 
    public float forceAmount = 50f;
    public float torqueAmount = 100f;

    // Use this for initialization
    void Start () {
        _wManger = Camera.main.GetComponent<WorldManager>();
        isRolling = false;
    }

    void FixedUpdate()
    {
        ToggleDice();
    }

    void ToggleDice()
    {
        foreach(Transform dice in this.transform)
        {
            // A sleeping untagged die is tagged "Drag" again so Dice can pick it up, and one such
            // die clears isRolling for the whole pool.
            if(dice.tag != "Drag" && dice.GetComponent<Rigidbody>().IsSleeping())
            {
                dice.tag = "Drag";
                isRolling = false;
            }

            if(_wManger.worldState == "Dice" && !dice.GetComponent<MeshRenderer>().enabled && isRolling == false)
            {
                dice.GetComponent<MeshRenderer>().enabled = true;
            }

            if(_wManger.worldState == "Play" && dice.GetComponent<MeshRenderer>().enabled)
            {
                dice.GetComponent<MeshRenderer>().enabled = false;
            }
        }

    }

    public void RollDice()
    {
        isRolling = true;
        float group = Random.Range(-.7f, .7f);
        foreach(Transform dice in this.transform)
        {
            dice.tag = "Untagged";
            dice.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            dice.GetComponent<MeshRenderer>().enabled = false;
            // Velocities are zeroed before the new throw so earlier motion does not add to it.
            dice.GetComponent<Rigidbody>().velocity = Vector3.zero;
            dice.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            dice.rotation = Random.rotation;
        }

        foreach(Transform dice in this.transform)
        {
            // Each die starts at a random spot inside a unit circle in local x,y at local z -6,
            // then gets the same push along (-1,0,1) and a random spin.
            dice.localPosition = Random.insideUnitCircle * 1f;
            dice.localPosition = new Vector3(dice.localPosition.x, dice.localPosition.y, -6);

            dice.GetComponent<Rigidbody>().AddForce(new Vector3(-1f, 0f, 1f) * forceAmount, forceMode);
            dice.GetComponent<Rigidbody>().AddTorque(Random.onUnitSphere * torqueAmount, forceMode);

            dice.transform.GetComponent<BoxCollider>().enabled = true;
            dice.transform.GetComponent<Rigidbody>().useGravity = true;
        } 
    }
}
