/*
 * Shows a stored count in this label, picking the PlayerPrefs key by object name; any other name
 * leaves the label as is.
 */
using UnityEngine;

public class GunBulletLeft : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(this.gameObject.name == "AS50Left"){
			this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("AS50num",0) + "";
		}else if(this.gameObject.name == "AW50Left"){
			// This count defaults to 10 rather than 0 when nothing is saved.
			this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("AW50num",10) + "";
		}else if(this.gameObject.name == "M4A1Left"){
			this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("M4A1num",0) + "";
		}else if(this.gameObject.name == "BombLeft"){
			this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("bombnum",0) + "";
		}
	}
	

}
