using UnityEngine;

public class Money : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Shows zero until a coin count has been saved.
		this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("money",0) + "";
	}
}
