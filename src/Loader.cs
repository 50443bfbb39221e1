/*
 * Spawns each manager prefab only when that manager's static instance is null, so a scene reload
 * reuses managers that already exist, then starts the background music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject boardManager;
    public GameObject accountManager;
    public GameObject soundManager;

    void Awake()
    {
        if (AccountManager.instance == null)
        {
            Instantiate(accountManager);
        }

        if (BoardManager.instance == null)
        {
            Instantiate(boardManager);
        }

        if (GameManager.instance == null)
        {
            Instantiate(gameManager);
        }

        if (SoundManager.instance == null)
        {
            Instantiate(soundManager);
        }

        // Runs after the checks above, so a sound manager has been looked up or instantiated
        // before PlayBGM is called.
        SoundManager.instance.GetComponent<SoundManager>().PlayBGM();
    }
}
