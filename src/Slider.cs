/*
 * Sets this slider's start value from PlayerPrefs, choosing the key by object name.
 */
using UnityEngine;

public class Slider : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(this.gameObject.name == "LSlider"){
			this.gameObject.GetComponent<UISlider>().sliderValue = PlayerPrefs.GetFloat("LValue", 0.5f);
		}else if(this.gameObject.name == "RSlide"){
			this.gameObject.GetComponent<UISlider>().sliderValue = PlayerPrefs.GetFloat("RValue", 0.5f);
		}else{
			this.gameObject.GetComponent<UISlider>().sliderValue = PlayerPrefs.GetFloat("Volum", 1f);
		}
	}
	

}
