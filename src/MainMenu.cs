/*
 * Sets up the main menu: destroys any board manager left over from a game scene, hides the credit
 * window, and ensures a sound manager exists before starting the music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static GameObject creditWindow;
    public GameObject soundManager;

    void Start()
    {
        if (GameObject.FindGameObjectWithTag("BoardManager"))
        {
            Destroy(GameObject.FindGameObjectWithTag("BoardManager").gameObject);
        }
        
        // Looked up while the window is still active, because GameObject.Find returns only active
        // objects; the reference is kept in a static field so MainMenuUIEvents can show the window
        // again later.
        creditWindow = GameObject.Find("Credit");
        creditWindow.SetActive(false);

        if (SoundManager.instance == null)
        {
            Instantiate(soundManager);
        }

        SoundManager.instance.GetComponent<SoundManager>().PlayBGM();
    }

    
    void Update()
    {
        
    }
}
