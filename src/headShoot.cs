using UnityEngine;

/// <summary>
/// The headshot sprite: OneShow shows it for a moment, then it hides again.
/// </summary>
public class headShoot : MonoBehaviour {
	private float theTime;
	private bool isShow;
	private float oneShowTime=1f;

	public void OneShow(){
		isShow = true;
		theTime = 0;
		GetComponent<UISprite>().enabled = true;
	}
	void Start () {
		GetComponent<UISprite>().enabled = isShow;
	}
	void Update () {
		if (isShow == true) {
			theTime+=Time.deltaTime;
			if(theTime>oneShowTime){
				isShow = false;
				theTime = 0;
				GetComponent<UISprite>().enabled = false;
			}
		}
	}
}
