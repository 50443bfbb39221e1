/*
 * Stores a placed die's value and has the parent DiceMenu recompute the stats.
 */
using UnityEngine;

public class DiceSlot : MonoBehaviour {

    public int currentValue;
    private DiceMenu _DiceMenu;
    
    void Start() {
        _DiceMenu = transform.parent.GetComponent<DiceMenu>();
    }

    public void CallUpdate() {
        _DiceMenu.UpdateStats();
    }
}
