using UnityEngine;

public class ScoreMap4 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This map's score uses a differently named key from the other three maps.
		this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("scoreMapFour",0) + "";
	}
}
