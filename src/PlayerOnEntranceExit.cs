/*
 * Sends the player's trigger contacts with exits to the manager running the scene. Under a
 * GameManager, "Exit" moves to the next room and "LevelEndExit" to the next level; under a
 * TestManager, only "Exit" counts, and it shows the clear menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerOnEntranceExit : MonoBehaviour
{
    private GameManager gameScript;
    private TestManager testScript;
    
    void Start()
    {
        if (GameManager.instance)
        {
            gameScript = GameManager.instance.GetComponent<GameManager>();
        }

        if (TestManager.instance)
        {
            testScript = TestManager.instance.GetComponent<TestManager>();
        }
    }
    
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // GameManager is checked first, so when both singletons exist the test manager is never
        // used.
        if (GameManager.instance)
        {
            if (other.tag == "Exit")
            {
                gameScript.NextRoom();
            }
            else if (other.tag == "LevelEndExit")
            {
                gameScript.NextLevel();
            }
        }
        else if (TestManager.instance)
        {
            if (other.tag == "Exit")
            {
                testScript.ShowClearMenu();
            }
        }
    }
}
