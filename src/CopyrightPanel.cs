using UnityEngine;

public class CopyrightPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The panel is destroyed before the welcome scene is loaded.
	/// </summary>
	void CopyrightPanelOver(){
		Destroy (this.gameObject);
		Application.LoadLevel ("SniperWelcome");
	}
}
