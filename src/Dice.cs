/*
 * Lets the player drag dice with the mouse and drop them into matching slots while WorldManager's
 * state is "Dice". A press raycasts for a "Drag"-tagged object and records its start position and
 * grab offset. While the button is held, the object follows the cursor with its collider and
 * gravity off. On release, a second raycast finds what lies under the die and decides whether it
 * snaps back, stays where it was dropped, or settles in a slot, where its face value is read into
 * the shared value field.
 */
using UnityEngine;

public class Dice : MonoBehaviour {
    /// <summary>
    /// Last face value read by CheckSide, copied into the slot right after.
    /// </summary>
    private int value;
    private WorldManager _WorldManager;
    private bool mouseState;
    private GameObject dragObject;
    private GameObject target;
    private Vector3 origPOS;
    private Vector3 screenSpace;
    private Vector3 offset;

    void Awake() {
        _WorldManager = Camera.main.GetComponent<WorldManager>();
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.localPosition = new Vector3(0, 0, -10);
        gameObject.GetComponent<Rigidbody>().useGravity = false;
        // Stays frozen and gravity-free until DicePool.RollDice clears the constraints and turns
        // gravity on.
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation |  RigidbodyConstraints.FreezePosition;
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    void Update() {
        if(_WorldManager.worldState == "Dice")
        {
            //Drag and Drop
            //When mouse down, sets parameters of the dice for drag
            if(Input.GetMouseButtonDown(0))
            {
                dragObject = GetClickedObject(out RaycastHit hit);
                if(dragObject != null)
                {
                    if(dragObject.gameObject.tag == "Drag")
                    {
                        origPOS = dragObject.transform.position;
                        mouseState = true;
                        screenSpace = Camera.main.WorldToScreenPoint(dragObject.transform.position);
                        // Using the die's own screen depth keeps it on its plane while dragging,
                        // and offset keeps the grab point under the cursor instead of snapping the
                        // die's center to it.
                        offset = dragObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                    }
                    else
                        dragObject = null;
                }
            }

            //When mouse goes up door drag, checks the object in the target sets rules for target
            if(Input.GetMouseButtonUp(0))
            {
                // After at least one drag frame the die's own collider is off, so this ray reaches
                // what lies beneath it.
                target = GetTarget(out RaycastHit checkTarget);
                mouseState = false;

                if(dragObject != null && dragObject.gameObject.tag == "Drag" && dragObject.name.Contains("Dice"))
                {
                    // Dropping on nothing, the roll button or another die returns it to origPOS
                    // and hands it back to physics.
                    if(target == null || target.name == "RollBTN" || target.name.Contains("Dice"))
                    {
                        dragObject.transform.position = origPOS;
                        dragObject.transform.GetComponent<BoxCollider>().enabled = true;
                        dragObject.transform.GetComponent<Rigidbody>().useGravity = true;
                    }
                    else if(target.name == "Back")
                    {
                        // Over the back plate the die stays where it was released and falls under
                        // physics.
                        dragObject.transform.GetComponent<BoxCollider>().enabled = true;
                        dragObject.transform.GetComponent<Rigidbody>().useGravity = true;
                    }
                    else if(dragObject.gameObject.tag == "Drag" && target.gameObject.tag == "DiceSlot")
                    {
                        // For example, "Dice-STR" gives "STR", which a slot named "STR-Slot"
                        // accepts; "NONE" fits any slot, and a name with no '-' throws.
                        string dType = dragObject.gameObject.name.Split('-')[1]; //gets dice type from name
                        if(target.gameObject.name.Contains(dType) || dType == "NONE")
                        {
                            dragObject.gameObject.tag = "Untagged";
                            dragObject.transform.position = target.transform.position;
                            // Aligning before CheckSide matters because the face hit by the -z ray
                            // depends on the die's rotation.
                            AlignObject(dragObject);
                            CheckSide(dragObject);
                            // CallUpdate makes the DiceMenu re-sum every slot, and turning the
                            // slot's collider off keeps later drops from targeting it until
                            // DiceMenu.ResetUI turns it back on.
                            target.GetComponent<DiceSlot>().currentValue = value;
                            target.GetComponent<DiceSlot>().CallUpdate();
                            target.GetComponent<BoxCollider>().enabled = false;
                        }
                        else
                        {
                            dragObject.transform.position = origPOS;
                            dragObject.transform.GetComponent<BoxCollider>().enabled = true;
                            dragObject.transform.GetComponent<Rigidbody>().useGravity = true;
                        }
                    }
                }
            }

            //when mouse is down follow the mouse
            if(mouseState == true)
            {
                // Runs every frame while the button is held, so the collider and gravity stay off
                // for the whole drag.
                Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
                Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
                dragObject.transform.position = curPosition;
                dragObject.transform.GetComponent<BoxCollider>().enabled = false;
                dragObject.transform.GetComponent<Rigidbody>().useGravity = false;
            }
        }
    }

    //Raycast and return object on the mouse position
    GameObject GetClickedObject(out RaycastHit hit)
    {
        GameObject target = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // With no maxDistance the ray reaches any range; on a miss the method returns null.
        if(Physics.Raycast(ray.origin, ray.direction * 10, out hit))
        {
            target = hit.collider.gameObject;
        }
        return target;
    }

    //ray cast for target that was handled as a different object(Here's its own function because it has a max distance)
    GameObject GetTarget(out RaycastHit hit)
    {
        GameObject target = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if(Physics.Raycast(ray.origin, ray.direction * 10, out hit, 1000f))
        {
            target = hit.collider.gameObject;
        }

        if(target != null)
        {
            return target;
        }
        return null;
    }

    //Aligns the dice on a 90 degree grid relative to euler angle
    void AlignObject(GameObject objectToAlign)
    {
        Vector3 alignObjectRotation = objectToAlign.transform.eulerAngles;
            
        // An axis is kept only when within about half a degree of a multiple of 90 and is
        // otherwise zeroed: x of 180.3 leaves 0.3, rounds to 0 and stays 180.3, while x of 45
        // becomes 0.
        if(Mathf.Round(alignObjectRotation.x%90) != 0 && Mathf.Round(alignObjectRotation.x%90) != 90)
            alignObjectRotation.x = 0;

        if(Mathf.Round(alignObjectRotation.y%90) != 0 && Mathf.Round(alignObjectRotation.y%90) != 90)
            alignObjectRotation.y = 0;
            
        if(Mathf.Round(alignObjectRotation.z%90) != 0 && Mathf.Round(alignObjectRotation.z%90) != 90)
            alignObjectRotation.z = 0;

        objectToAlign.transform.eulerAngles = alignObjectRotation;
    }

    //checks dice value by raycasting downward vector.
    void CheckSide(GameObject dice)
    {
        //Toggle collider OFF so it does not raycast itself or its child
        ToggleCollider(dice);
        // With the die's colliders flipped, the first collider within 100 units along world -z
        // must have an integer name, so "4" sets value to 4; a non-numeric name throws, and a miss
        // leaves value unchanged.
        if(Physics.Raycast(dice.transform.position, -Vector3.forward, out RaycastHit hit, 100))
        {
            value = System.Int32.Parse(hit.collider.name);
        }
        ToggleCollider(dice);
    }

    //Toggles collider to disable it. good fot raycasting the dice its self.
    void ToggleCollider(GameObject dice)
    {
        // Inverts rather than sets, so two calls restore the original state; every direct child
        // needs a BoxCollider.
        dice.GetComponent<BoxCollider>().enabled = !dice.GetComponent<BoxCollider>().enabled;
        foreach(Transform dieSide in dice.transform)
        {
            bool state = dieSide.GetComponent<BoxCollider>().enabled;
            dieSide.GetComponent<BoxCollider>().enabled = !state;
        }
    }
}
