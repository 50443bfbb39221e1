/*
 * Switches between "Play" and "Dice" states, showing the dice menu while space is held and hiding
 * it on release. The state string keeps ShowMenu and HideMenu from running twice in a row.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    public GameObject DiceMenu;

    public string worldState = "Play";

    public float uiDepth = -30;

    void Start()
    {
        Physics.gravity = new Vector3(0, 0, 30);

        // Runs once at start, so the menu is moved down 3 units and set to uiDepth on z only once
        // per scene.
        DiceMenu.transform.position = new Vector3(
            DiceMenu.transform.position.x, DiceMenu.transform.position.y - 3, uiDepth);
    }

    void Update()
    {
        // GetKeyDown and GetKeyUp are true only in the frame of the press or release, so the menu
        // stays open exactly while space is held.
        if (Input.GetKeyDown("space"))
        {
            if (worldState != "Dice")
            {
                DiceMenu.GetComponent<DiceMenu>().ShowMenu();
                worldState = "Dice";
            }
        }

        if (Input.GetKeyUp("space"))
        {
            if (worldState != "Play")
            {
                DiceMenu.GetComponent<DiceMenu>().HideMenu();
                worldState = "Play";
            }
        }
    }
}
