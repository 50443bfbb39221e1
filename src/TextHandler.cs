/*
 * Sets the text of the TextMesh on the first child, which is cached in Awake.
 */
using UnityEngine;

public class TextHandler : MonoBehaviour {
	TextMesh textMesh;
	
	void Awake(){
		textMesh = transform.GetChild(0).gameObject.GetComponent<TextMesh>();
	}
	
	public void ChangeText(string newText){
		textMesh.text = newText;
	}
}
