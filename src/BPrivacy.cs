/*
 * Clicking this button opens a web page outside the game.
 */
using UnityEngine;

public class BPrivacy : MonoBehaviour {
	void OnClick(){
		Application.OpenURL ("https://sites.google.com/view/wawoostudio/home");
	}
}
