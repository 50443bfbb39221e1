/*
 * Uses cursorTexture, with its hotspot at the texture centre, for the "Target" state and the
 * system cursor for any other state; nothing changes when no texture is set.
 */
using UnityEngine;

public class LoadCursor : MonoBehaviour {
	public Texture2D cursorTexture;
	
	void Start () {
		if(cursorTexture != null)
			ChangeCursor("Target");
	}
	
	public void ChangeCursor(string state){
		if(cursorTexture != null)
			switch(state){
				case "Target":
					Cursor.SetCursor(cursorTexture, new Vector2(cursorTexture.width / 2, cursorTexture.height / 2), CursorMode.Auto);
					break;
				default:
					Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
					break;
			}
	}
}
