using UnityEngine;

public class MedicineNum : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows zero until a medicine count has been saved.
		this.gameObject.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Medicalnum",0) + "";
	}
}
