using UnityEngine;

public class RollButton : MonoBehaviour
{
    private DiceMenu _diceMenu;
    private Material shadowMAT;
    private GameObject background;
    private GameObject text;
    private float offset;
    private bool clicked;
    private GameObject dicePool;

    private int tempDiceCount;  // Returns value for left over dice

    void Awake()
    {
        _diceMenu = Camera.main.transform.Find("DiceMenu").GetComponent<DiceMenu>();
        dicePool = Camera.main.transform.Find("DicePool").gameObject;
        shadowMAT = Resources.Load("Shadow") as Material;
        offset = .03f; //For the clicks offset. This determines the offset distance
        CreateShadow();
    }

    //Here dynamically makes shadow. So to not make bunch of images
    void CreateShadow()
    {
        background = transform.Find("On").gameObject;
        text = transform.Find("Text").gameObject;
        if(background != null)
        {
            GameObject shadow = Instantiate(background, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            shadow.transform.parent = this.transform;
            shadow.name = "Shadow";
            shadow.transform.localPosition = new Vector3(.05f, -.05f, .1f);
            shadow.transform.GetComponent<SpriteRenderer>().material = shadowMAT;
        }
    }

    void OnMouseDown()
    {
        //Checks to see if you are at 0 rolls. If so removes dice that are not applied 
       if(GameManager.instance.rollCount == 0)
        {
            GameManager.instance.RemoveDice("NONE"); 
        }
        else if(GameManager.instance.rollCount == 1)
        {
            GameManager.instance.DecreaseRollCount(); 
        }

        //displaced position from the background
        background.transform.localPosition = new Vector3(.05f, -.05f, .1f);

        //displaced position from the text
        text.transform.localPosition = new Vector3(.05f + offset, -.05f + -offset, -.1f);
        clicked = true;

        //Puts dice from dice pool on the field + Removes untallied dice
        if(dicePool != null && !dicePool.GetComponent<DicePool>().isRolling)
        {
            dicePool.GetComponent<DicePool>().RollDice();
            _diceMenu.ResetUI();
        }
    }

    void OnMouseUp()
    {
        //Resets object position and does not reup if its not clicked using onmousedown method
        if(clicked)
        {
            background.transform.localPosition = new Vector3(0, 0, .1f);
            text.transform.localPosition = new Vector3(offset, -offset, -.1f);
            clicked = false;
        }

        tempDiceCount = GameManager.instance.CountDice();

        //If there is no more dice to use and there are no dice on the game board, disable roll button. You can now proceed to game
        if(tempDiceCount == 0  && GameManager.instance.CountSpecDice() == 0)
        {
            DisableBTN();
        }

        //If there is dice you just turn off the roll button.
        else
            TurnOff();
    }


    //Sets graphical state of the roll button
    public void TurnOn()
    {
        this.gameObject.transform.GetComponent<BoxCollider2D>().enabled = true;
        this.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
        this.gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false;
    }

    public void TurnOff()
    {
        this.gameObject.transform.GetComponent<BoxCollider2D>().enabled = true;
        this.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
        this.gameObject.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false;
    }

    public void DisableBTN()
    {
        this.gameObject.transform.GetComponent<BoxCollider2D>().enabled = false;
        this.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = true;
    }
}
