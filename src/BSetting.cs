/*
 * Button whose click records panel 1 in the shared settings and then loads the menu scene.
 */
using UnityEngine;

public class BSetting : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
	}
	void OnClick(){
		MyDefine.panelID = 1;
		Application.LoadLevel ("menu");
	}
}
