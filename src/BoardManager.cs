/*
 * Kept across scenes once made by a loader; its object is tagged "BoardManager", so MainMenu can
 * destroy it.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour
{
    public static BoardManager instance = null;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }
}
