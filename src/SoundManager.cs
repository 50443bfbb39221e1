/*
 * Keeps one sound object alive across scenes and picks the background track from whichever manager
 * singleton exists. It stops the previous track first, and wasPlaying records the current track so
 * the next switch can stop it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource BGMTitle;
    public AudioSource BGMBuild;
    public AudioSource BGMExplore;
    public AudioSource BGMTest;
    public AudioSource BGMDeath;

    public AudioSource footstep;
    public AudioSource gunshot;
    public AudioSource arrow;
    public AudioSource claw;
    public AudioSource heartbeat;
    public AudioSource blade;
    public AudioSource death;

    private AudioSource wasPlaying = null;

    private void Awake()
    {
        // A second copy from a reloaded scene destroys itself, and the first copy stays.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    public void PlayDeathBGM()
    {
        wasPlaying.Stop();
        BGMDeath.PlayDelayed(0.5f);
        wasPlaying = BGMDeath;
    }
    public void PlayBGM()
    {
        if (wasPlaying)
        {
            wasPlaying.Stop();
        }
        footstep.Stop();

        AudioSource temp;
        // The checks run in priority order of explore, test, build, then title, so an existing
        // GameManager wins over the other managers.
        if (GameManager.instance)
        {
            temp = BGMExplore;
        }
        else if (TestManager.instance)
        {
            temp = BGMTest;
        }
        else if (EditorManager.instance)
        {
            temp = BGMBuild;
        }
        else
        {
            temp = BGMTitle;
        }

        temp.volume = 1.0f;
        temp.Play();

        wasPlaying = temp;
    }
}
