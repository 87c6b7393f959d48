/*
 * Draws a top-left button that loads the scene named Menu when clicked.
 */
using UnityEngine;

public class Back : MonoBehaviour {
	
	void OnGUI(){
		//the back button
		if(GUI.Button(new Rect(10, 10, 130, 35), "Back to Menu")){
			Application.LoadLevel("Menu");
		}
	}
	
}
