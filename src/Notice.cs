/*
 * Shows a message in this label and blanks it once a second has passed; each Show call restarts
 * that second.
 */
using UnityEngine;

public class Notice : MonoBehaviour {

	bool isShow = false;
	float t = 0;
	float showTime = 1f;
	void Start () {
	}

	public void Show(string s){
		this.gameObject.GetComponent<UILabel> ().text = s;
		isShow = true;

		//reset t
		t = 0;}

	void Update () {
		if (isShow) {
			t += Time.deltaTime;
			if(t > showTime){
				this.gameObject.GetComponent<UILabel> ().text = " ";
				isShow = false;
				t = 0;
			}
		}
	}
}
