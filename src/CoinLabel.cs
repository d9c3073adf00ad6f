/*
 * A floating score label styled by its object name that rises 40 local units per second and is
 * removed after two seconds.
 */
using UnityEngine;

public class CoinLabel : MonoBehaviour {
	private Transform mTransform;
	private float time;
	private int speed=40;
	private int bigSize=45;

	void Start(){
		mTransform = gameObject.transform;
		// l1 shows a small green "+100$", l3 a red "+150$" and l4 a large red "+100$". Any other
		// name keeps size 45 and its existing text.
		if (gameObject.name == "l1") {
			bigSize = 25;
			gameObject.GetComponent<UILabel> ().text = "+100$";
			gameObject.GetComponent<UILabel>().color = Color.green;
		} else if (gameObject.name == "l3") {
			bigSize = 30;
			gameObject.GetComponent<UILabel> ().text = "+150$";
			gameObject.GetComponent<UILabel>().color = Color.red;
		} else if (gameObject.name == "l4") {
			bigSize = 65;
			gameObject.GetComponent<UILabel> ().text = "+100$";
			gameObject.GetComponent<UILabel>().color = Color.red;
		}

		mTransform.localScale = new Vector3(bigSize,bigSize);
	}

	void Update () {

		time += Time.deltaTime;
		mTransform.localPosition += new Vector3 (0, speed * Time.deltaTime, 0);
		if (time > 2) {
			Destroy (gameObject);
		}
	}
}
