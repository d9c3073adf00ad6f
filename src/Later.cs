/*
 * Clicking destroys this button's parent, and with it the button; its click sound uses the shared
 * volume.
 */
using UnityEngine;

public class Later : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
	}

	void OnClick(){
		this.gameObject.GetComponent<UIButtonSound> ().volume = MyDefine.volumn;
		Destroy (this.gameObject.transform.parent.gameObject);
	}
}
