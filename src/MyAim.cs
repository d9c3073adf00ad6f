using UnityEngine;

/// <summary>
/// The sniper scope, tagged "MyAim". isInAimMode is set while the player aims; Aiming puts the
/// scope view up and StopAiming takes it down.
/// </summary>
public class MyAim : MonoBehaviour {

	public bool isInAimMode = false;
	
	public GameObject scopeView;
	
	public void Aiming(){
		scopeView.SetActive(true);
	}
	
	public void StopAiming(){
		scopeView.SetActive(false);
	}
}
