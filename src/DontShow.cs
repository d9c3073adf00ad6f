/*
 * Clicking stores 0 under showRatePanel in PlayerPrefs and destroys this button's parent object
 * along with the button.
 */
using UnityEngine;

public class DontShow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
	}

	void OnClick(){
		this.gameObject.GetComponent<UIButtonSound> ().volume = MyDefine.volumn;
		PlayerPrefs.SetInt ("showRatePanel",0);
		Destroy (this.gameObject.transform.parent.gameObject);
	}
}
