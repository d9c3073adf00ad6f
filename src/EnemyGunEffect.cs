/*
 * Shows the muzzle flash mesh for just over 0.1 s per OneShow call and ignores calls while it is
 * already visible. The mesh starts hidden.
 */
using UnityEngine;

public class EnemyGunEffect : MonoBehaviour {
	private float theTime;
	private bool isShow;
	private float oneShowTime=0.1f;

	public void OneShow(){
		if (isShow == true) {
			return;
		}
		isShow = true;
		GetComponent<MeshRenderer>().enabled = true;
	}
	void Start () {
		GetComponent<MeshRenderer>().enabled = false;
	}
	void Update () {
		if (isShow == true) {
			theTime+=Time.deltaTime;
			if(theTime>oneShowTime){
				isShow = false;
				theTime = 0;
				GetComponent<MeshRenderer>().enabled = false;
				return;
			}
		}
	}
}
