/*
 * Creates the account, board, editor and sound singletons from their prefabs when the static
 * instance is missing, then starts background music.
 */
using UnityEngine;

public class EditorLoader : MonoBehaviour
{
    public GameObject editorManager;
    public GameObject boardManager;
    public GameObject accountManager;
    public GameObject soundManager;

    private void Awake()
    {
        if(AccountManager.instance == null)
        {
            Instantiate(accountManager);
        }
        if(BoardManager.instance == null)
        {
            Instantiate(boardManager);
        }
        if(EditorManager.instance == null)
        {
            Instantiate(editorManager);
        }
        if(SoundManager.instance == null)
        {
            Instantiate(soundManager);
        }
        // Runs after the creation steps, since SoundManager's Awake assigns instance during
        // Instantiate.
        SoundManager.instance.GetComponent<SoundManager>().PlayBGM();
    }
}
