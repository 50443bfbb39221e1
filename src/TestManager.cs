/*
 * Runs Test mode: starts the test music, and once the player reaches the exit shows the clear menu
 * with time frozen. SubmitRoom writes the cleared room to room.txt and returns to Build mode.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestManager : MonoBehaviour
{
    public static TestManager instance = null;

    private GameObject clearMenu;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    void Start()
    {
        // Looked up while still active, because GameObject.Find returns only active objects.
        clearMenu = GameObject.Find("ClearMenu");
        clearMenu.SetActive(false);

        SoundManager.instance.PlayBGM();
    }

    public void ShowClearMenu()
    {
        clearMenu.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// One line per thing on the board: its name, x and y.
    /// </summary>
    public IEnumerator SubmitRoom()
    {
        using (StreamWriter writer = new StreamWriter(Path.Combine(Application.persistentDataPath, "room.txt")))
        {
            foreach (Transform child in GameObject.Find("Board").transform)
            {
                writer.WriteLine(child.name + " " + child.position.x + " " + child.position.y);
            }
        }

        yield return null;

        Time.timeScale = 1;
        SceneManager.LoadScene("Scenes/BuildMode");
    }
}
