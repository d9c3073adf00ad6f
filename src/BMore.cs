/*
 * Button whose click sound follows the shared volume and whose click opens a store page.
 */
using UnityEngine;

public class BMore : MonoBehaviour {
	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
	}
	void OnClick(){
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=DALLEVEX+Studio");
	}
}
