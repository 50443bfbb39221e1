/*
 * Each frame, shows the free sprite on this button while the editor reports free drawing is on,
 * and the notfree sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class toggleImage : MonoBehaviour {
    public Sprite free, notfree; 
    private bool condition;
    private Button button;

    private EditorManager editorScript;

    void Start() {
        editorScript = EditorManager.instance.GetComponent<EditorManager>();
        button = GetComponent<Button>();
    }

	void Update () {
        condition = editorScript.getFreeDraw();

        button.image.sprite = condition ? free : notfree;
    }
}
