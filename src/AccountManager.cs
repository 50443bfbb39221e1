/*
 * Kept across scenes once made by a loader.
 */
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    public static AccountManager instance = null;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }
}
