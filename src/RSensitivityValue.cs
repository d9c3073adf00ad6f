/*
 * Saves slider changes under RValue and shows the value, cut short, in this label.
 */
using UnityEngine;

public class RSensitivityValue : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string value = PlayerPrefs.GetFloat ("RValue", 0.5f).ToString ();
		// E.g. 0.4237 shows as 0.4; shorter text such as 1 keeps one character.
		this.gameObject.GetComponent<UILabel> ().text = value.Substring (0, value.Length >= 3 ? 3 : 1);
	}

	public void OnSliderChange(float value){
		PlayerPrefs.SetFloat ("RValue", value);
		this.gameObject.GetComponent<UILabel> ().text = value.ToString().Substring (0, value.ToString().Length >= 3 ? 3 : 1);
	}
}
