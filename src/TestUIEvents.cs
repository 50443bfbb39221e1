/*
 * Test-scene buttons submit the room through a coroutine, or unfreeze time and reload the build
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestUIEvents : MonoBehaviour
{
    public void SubmitRoom()
    {
        StartCoroutine(TestManager.instance.SubmitRoom());
    }

    public void ExitTest()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Scenes/BuildMode");
    }
}
