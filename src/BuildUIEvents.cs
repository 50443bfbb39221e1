/*
 * Build-scene buttons: toggle free draw, or load the test scene to play the room.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuildUIEvents : MonoBehaviour
{
    public void ToggleFreeDraw()
    {
        EditorManager.instance.toggleFreeDraw();
    }

    public void TestRoom()
    {
        SceneManager.LoadScene("Scenes/TestMode");
    }
}
