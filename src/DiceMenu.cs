using UnityEngine;

public class DiceMenu : MonoBehaviour {
    private WorldManager _WorldManager;
    private GameObject dicePool;
    public GameObject loadDiceSlot; // Load dice slot
    public GameObject loadRollBTN; // Load Roll Button
    public GameObject loadHealth; // Load Health bar
    public GameObject loadScreenText; // Load Text on he screen

    private GameObject playerHealth; // Retrieve Health text
    private GameObject rollBTN; // Retrieve Roll Button
    private Vector3 menuPOS;  // Sets menu position
    private int classSelect; // Sets player class
    private GameObject healthBar; // Retrieve total health bar
    private Bounds UIBounds;  

    private Player _player; // Retrieve player components for setting player stats


    //Stat string names 
    private string[] statName = new string[] {
        "STR",
        "ARM",
        "LUK",
        "RU"
    };

    private GameObject[] Stats = new GameObject[4]; // Retrieve stat Text for updating the stats
    private int[] currentStats = new int[4];

    /*
    Set stats to size of 4
    1st = STR
    2nd = ARM
    3rd = LUK
    4th = RU (runes)
    */
    private int[] Rogue = new int[] { 2, 2, 0, 0 };
    private int[] Warrior = new int[] { 2, 3, 1, 3 };
    private int[] Hunter = new int[] { 3, 1, 2, 3 };
    private int[] Mage = new int[] { 1, 2, 2, 4 };

    private int[][] Classes = new int[4][];


    /*
    Margin top aligns UI to top of screen by value difference.
    */
    private float marginTop = 1.05f;


    /*
    Initial set up
    */
    void Start() {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        dicePool = Camera.main.transform.Find("DicePool").gameObject;
        _WorldManager = Camera.main.GetComponent<WorldManager>();


        //Puts all classed on a array list in order by the class order array number
        Classes[0] = Rogue;  
        Classes[1] = Warrior;
        Classes[2] = Hunter;
        Classes[3] = Mage;

        //Sets Menu Position
        menuPOS = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));
        transform.position = menuPOS;


        //To get stretch hight, width
        float screenHeight = Camera.main.orthographicSize * Camera.main.aspect;
        float spriteWidth = loadDiceSlot.GetComponent<SpriteRenderer>().bounds.size.x;


        int padding = 1; //used for padding and offset UI
        int rootCounter;
        //Instantiates a class text and dice border based on the selected class array
        for(rootCounter = 0; rootCounter < 4 ; rootCounter++)
        {
            //if class border is 0 (meaning no border- or dice input) it does not instantiate dice + skips none border dice
            if(Classes[classSelect][rootCounter] != 0)
            {
                //Instantiates stat text
                GameObject statHolder = Instantiate(loadScreenText, new Vector3(0,0,0), Quaternion.identity) as GameObject;
                statHolder.transform.parent = this.transform;
                statHolder.transform.position = new Vector3(-screenHeight + (spriteWidth + .1f) * padding - .32f, -marginTop, 0);
                statHolder.name = statName[rootCounter];
                statHolder.GetComponent<TextHandler>().ChangeText(statName[rootCounter]);
                Stats[rootCounter] = statHolder;
            }

            int borderCount = Classes[classSelect][rootCounter];
            int counter2;
            //Instantiate the number of time the class dice  border count
            for(counter2 = 0 ; counter2 < borderCount ; counter2++)
            {
                GameObject diceSlot = Instantiate(loadDiceSlot, new Vector3(0,0,0), Quaternion.identity) as GameObject;
                diceSlot.transform.parent = this.transform;
                diceSlot.transform.position = new Vector3(-screenHeight + (spriteWidth + .1f) * padding, -4, 0);
                diceSlot.name = statName[rootCounter] + "-Slot";
                padding += 1;
            }
            padding += 1;
        }

        padding += 1;

        //Instantiates roll button at the bottom
        rollBTN = Instantiate(loadRollBTN, new Vector3(0,0,0), Quaternion.identity) as GameObject;
        rollBTN.transform.parent = this.transform;
        float BTNWith = rollBTN.GetComponent<BoxCollider2D>().size.x;
        rollBTN.transform.position = new Vector3(screenHeight - (BTNWith/2 + 1), -4, 0);
        rollBTN.name = "RollBTN";


        //Instantiates total health bar at the bottom
        healthBar = Instantiate(loadHealth, new Vector3(0,0,0), Quaternion.identity) as GameObject;
        healthBar.transform.parent = this.transform;
        healthBar.transform.position = new Vector3(0,-0.5f,0);
        healthBar.name = "HealthBar";
        playerHealth = healthBar.transform.FindChild("Health").gameObject;



        //Puts the menu in the middle of a screen
        foreach(Transform child in gameObject.transform)
        {
            UIBounds.Encapsulate(child.position);
        }

        transform.position = new Vector3(UIBounds.size.x/10, UIBounds.size.y/10, menuPOS.z);
        healthBar.transform.position = new Vector3(-UIBounds.size.x/10, 2, 0);
        UpdateStats();
    }

    public void ResetUI()
    {
        foreach(Transform child in transform)
        {
            if(child.name.Contains("Slot"))
            {
                child.GetComponent<BoxCollider>().enabled = true;
                child.GetComponent<DiceSlot>().currentValue = 0;
            }
        }

        //Resets Stats into 0
        for(int counter = 0; counter < 4; counter++)
        {
            currentStats[counter] = 0;
        }

        UpdateStats();
    }

    public void ShowMenu()
    {
        //Shows hidden dice menu
        healthBar.transform.position = new Vector3(healthBar.transform.position.x, healthBar.transform.position.y - 2, healthBar.transform.position.z);
        foreach(GameObject Stat in Stats)
        {
            if(Stat != null)
            {
                Stat.transform.position = new Vector3(Stat.transform.position.x, Stat.transform.position.y - 2, Stat.transform.position.z);
            }
        }

        transform.position = new Vector3(transform.position.x, transform.position.y + 3.2f , transform.position.z );
    }

    public void HideMenu()
    {
        //Hides Dice menu
        healthBar.transform.position = new Vector3(healthBar.transform.position.x, healthBar.transform.position.y + 2, healthBar.transform.position.z);
        foreach(GameObject Stat in Stats)
        {
            if(Stat != null)
            {
                Stat.transform.position = new Vector3(Stat.transform.position.x, Stat.transform.position.y + 2, Stat.transform.position.z);
            }
        }

        transform.position = new Vector3(transform.position.x, transform.position.y - 3.2f , transform.position.z );
    }

    public void ResetStats()
    {
        dicePool.GetComponent<DicePool>().RollDice();
        ResetUI();
    }

    public void UpdateStats()
    {
        int STR = 0; //STR
        int ARM = 0; //ARM
        int LUCK = 0; //LUCK
        int RUNE = 0; //RUNE

        //Runs through each dice slot
        foreach (Transform child in transform)
        {

            //checks for name that has slot on it and adds the value to the stat in its name
            if(child.name.Contains("Slot"))
            {
                int currentValue = child.GetComponent<DiceSlot>().currentValue;
                if(child.name.Split('-')[0] == "STR")
                    STR += currentValue;
                else if(child.name.Split('-')[0] == "ARM")
                    ARM += currentValue;
                else if(child.name.Split('-')[0] == "LUK")
                    LUCK += currentValue;
                else if(child.name.Split('-')[0] == "RU")
                    RUNE += currentValue;
            }
        }

        //Updates UI and secures it in a array list
        currentStats[0] = STR;
        currentStats[1] = ARM;
        currentStats[2] = LUCK;
        currentStats[3] = RUNE;

        for(int counter = 0; counter < 2; counter ++)
        {
            string value = currentStats[counter].ToString();
            string txt = statName[counter] + ":" + value;
            Stats[counter].GetComponent<TextHandler>().ChangeText(txt);   
        }

        _player.SetAttack(currentStats[0]);
        _player.SetDefence(currentStats[1]);
    }

    /*
    Swithc case for class selection
    */
    public void ChangeClass(string Class)
    {
        switch(Class)
        {
            case "Rogue": 
                classSelect = 0;
                break;
            
            case "Warrior":
                classSelect = 1;
                break;
            
            case "Hunter":
                classSelect = 2;
                break;

            case "Mage":
                classSelect = 3;
                break;

            default:
                classSelect = 0;
                break;
        }
    }


    /*
    This is for button state. Roll button changes depending on the current roll count
    */
    public void ResetRollBTN()
    {
        if(rollBTN != null)
        {
            if(GameManager.instance.rollCount > 0)
            {
                rollBTN.GetComponent<RollButton>().TurnOn();
            }
            else if(GameManager.instance.rollCount <= 0)
            {
                rollBTN.GetComponent<RollButton>().TurnOff();
            }
        }
    }
}
