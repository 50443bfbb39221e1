/*
 * Runs Explore mode: builds the current room under Board and moves the player to its entrance, keeps
 * the dice of the pool and the roll count, and shows the pause and game-over menus.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    /// <summary>
    /// Room prefabs, each with a child named "Entrance".
    /// </summary>
    public GameObject[] rooms;
    public int rolls = 1;
    public int rollCount;
    public bool isPaused;

    private int roomIndex;
    private GameObject player;
    private GameObject pauseMenu;
    private GameObject gameoverMenu;
    private DiceMenu diceMenu;
    private Transform dicePool;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    void Start()
    {
        // Looked up while still active, because GameObject.Find returns only active objects.
        pauseMenu = GameObject.Find("PauseMenu");
        pauseMenu.SetActive(false);
        gameoverMenu = GameObject.Find("GameoverMenu");
        gameoverMenu.SetActive(false);

        player = GameObject.FindGameObjectWithTag("Player");
        diceMenu = Camera.main.transform.Find("DiceMenu").GetComponent<DiceMenu>();
        dicePool = Camera.main.transform.Find("DicePool");

        ResetRoom();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isPaused)
        {
            isPaused = true;
            Time.timeScale = 0;
            pauseMenu.SetActive(true);
        }
    }

    public void ClosePauseMenu()
    {
        pauseMenu.SetActive(false);
    }

    public void ShowGameoverMenu()
    {
        gameoverMenu.SetActive(true);
    }

    public void RetryGame()
    {
        gameoverMenu.SetActive(false);
        player.GetComponent<Player>().Reborn();
        SoundManager.instance.PlayBGM();
        ResetRoom();
    }

    /// <summary>
    /// After the last room comes the first again.
    /// </summary>
    public void NextRoom()
    {
        roomIndex = (roomIndex + 1) % rooms.Length;
        ResetRoom();
    }

    public void NextLevel()
    {
        SceneManager.LoadScene("Scenes/ExploreMode");
    }

    /// <summary>
    /// Builds the current room afresh under Board, puts the player on its entrance and gives back the
    /// rolls.
    /// </summary>
    public void ResetRoom()
    {
        Transform board = GameObject.Find("Board").transform;
        foreach (Transform child in board)
        {
            Destroy(child.gameObject);
        }

        GameObject room = Instantiate(rooms[roomIndex], board);
        player.transform.position = room.transform.Find("Entrance").position;

        rollCount = rolls;
        diceMenu.ResetRollBTN();
    }

    /// <summary>
    /// Each die is a copy of the given prefab in the dice pool, named "Dice-" and its type.
    /// </summary>
    public void AddDice(string type, GameObject dice)
    {
        GameObject newDice = Instantiate(dice, dicePool);
        newDice.name = "Dice-" + type;
    }

    public void RemoveDice(string type)
    {
        foreach (Transform dice in dicePool)
        {
            if (dice.name == "Dice-" + type)
            {
                Destroy(dice.gameObject);
            }
        }
    }

    /// <summary>
    /// Counts the dice of type NONE.
    /// </summary>
    public int CountDice()
    {
        int count = 0;
        foreach (Transform dice in dicePool)
        {
            if (dice.name == "Dice-NONE")
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts the dice of every other type.
    /// </summary>
    public int CountSpecDice()
    {
        return dicePool.childCount - CountDice();
    }

    public void DecreaseRollCount()
    {
        rollCount--;
        diceMenu.ResetRollBTN();
    }
}
