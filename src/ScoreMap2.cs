using UnityEngine;

public class ScoreMap2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Falls back to 0 when no total has been saved for this map.
		this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("total2",0) + "";
	}
}
