using UnityEngine;

/// <summary>
/// Shows a coin label over a point of the world. The copy's name picks its text in CoinLabel.
/// </summary>
public class ScoreLabel : MonoBehaviour {

	public static ScoreLabel theScoreLabel;
	
	public GameObject coinLabel;
	
	void Awake () {
		theScoreLabel = this;
	}
	
	public void Show(Vector3 pos, string name){
		GameObject tempLabel = Instantiate(coinLabel);
		tempLabel.name = name;
		tempLabel.transform.parent = GameObject.Find("Panel").transform;
		
		// The same 800x480 NGUI space that Level places the enemy life bar in.
		Vector3 labelPos = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().WorldToScreenPoint(pos);
		labelPos.x = -400 + labelPos.x * 800f / Screen.width;
		labelPos.y = -240 + labelPos.y * 480f / Screen.height;
		labelPos.z = 0;
		tempLabel.transform.localPosition = labelPos;
	}
}
