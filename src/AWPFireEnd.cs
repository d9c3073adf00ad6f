/*
 * Relays fire start and end to the scene's MyAim component: it stops aiming at start and resumes
 * at end, and only while aim mode is on.
 */
using UnityEngine;

public class AWPFireEnd : MonoBehaviour {
	private MyAim myAim;
	void Start () {
		myAim = GameObject.FindGameObjectWithTag ("MyAim").GetComponent<MyAim>();
	}

	public void FireEnd(){
		if (myAim.isInAimMode==false) {

			return;
		}
		myAim.Aiming ();
	}
	public void FireStart(){
		if (myAim.isInAimMode==false) {
			
			return;
		}
		myAim.StopAiming ();
	}
}
