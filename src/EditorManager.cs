/*
 * Runs Build mode. While it exists, traps, weapons and pickups disable themselves, and the free-draw
 * flag is what the FreeDraw button toggles and shows.
 */
using UnityEngine;

public class EditorManager : MonoBehaviour
{
    public static EditorManager instance = null;

    private bool freeDraw;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public bool getFreeDraw()
    {
        return freeDraw;
    }

    public void toggleFreeDraw()
    {
        freeDraw = !freeDraw;
    }
}
