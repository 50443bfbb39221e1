/*
 * Pause-menu buttons clear GameManager's pause flag and restore a time scale of 1 before leaving,
 * resetting or resuming, while retry goes straight to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUIEvents : MonoBehaviour
{
    public void ExitGame()
    {
        GameManager.instance.isPaused = false;
        // The time scale must be 1 before loading, or the next scene starts frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("Scenes/MainMenu");
    }

    public void ResetRoom()
    {
        GameManager.instance.isPaused = false;
        GameManager.instance.ClosePauseMenu();
        Time.timeScale = 1;
        GameManager.instance.ResetRoom();
    }

    public void ResumeGame()
    {
        GameManager.instance.isPaused = false;
        Time.timeScale = 1;
        GameManager.instance.ClosePauseMenu();
    }

    public void RetryGame()
    {
        GameManager.instance.RetryGame();
    }
}
