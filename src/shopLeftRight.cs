/*
 * Arrow buttons that step through the items in objToSell, showing one at a time; the static id is
 * shared by both arrows.
 */
using UnityEngine;

public class shopLeftRight : MonoBehaviour {

	private bool isRight;
	public GameObject[] objToSell;
	public GameObject bombSprite;
	void Start () {
		if(this.gameObject.name == "BRight"){
			isRight = true;
		}
		//get all of elements
		for(int i = 0 ; i < objToSell.Length ; i++)
			if(i == id){
				objToSell[i].SetActive(true);
			}else{
				objToSell[i].SetActive(false);
			}
	}
	private static int id = 0;
	private void Hide(){
		objToSell [id].SetActive(false);
	}

	private void Show(){
		objToSell [id].SetActive(true);
	}

	void OnClick(){
		Hide ();
		if (!objToSell [id].gameObject.activeSelf) {
			if (isRight) {
				id++;
				// Wraps at five items: right from 4 gives 0, left from 0 gives 4.
				if (id == 5) {
					id = 0;
				}
			} else {
				id--;
				if (id == -1) {
					id = 4;
				}
			}
			Show();}
	}
}
