/*
 * Opens a store page on click; the click sound uses the shared volume setting.
 */
using UnityEngine;

public class Link_GunFireDefense : MonoBehaviour {
	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
	}
	void OnClick(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.dallevex.gunfiredefense");
	}
}
