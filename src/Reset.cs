/*
 * Clicking restores sensitivities to 0.5 and volume to 1 in PlayerPrefs and in the linked sliders
 * and labels.
 */
using UnityEngine;

public class Reset : MonoBehaviour {

	public UISlider volumeSlider;
	public UISlider lSlider ;
	public UISlider rSlider;
	public UILabel volumeValue;
	public UILabel lValue;
	public UILabel rValue;
	void SetVolumn(float v) {
		this.gameObject.GetComponent<UIButtonSound> ().volume = v;
		Debug.Log ("gdgd");
	}
	void OnClick(){
		PlayerPrefs.SetFloat ("LValue",0.5f);
		PlayerPrefs.SetFloat ("RValue",0.5f);
		PlayerPrefs.SetFloat ("Volum",1);

		// Sliders already on screen are set directly, as saving alone does not move them.
		volumeSlider.sliderValue = 1;
		lSlider.sliderValue = 0.5f;
		rSlider.sliderValue = 0.5f;

		volumeValue.text = "1";
		lValue.text = "0.5";
		rValue.text = "0.5";
	}
}
