/*
 * On the first click only, sends FightStart to each active AEnemy object and sets the shared fight
 * flag.
 */
using UnityEngine;

public class FirstFire : MonoBehaviour {
	private bool isFirstFire=true;

	void Start () {
	
	}

	void OnClick(){
		if (!isFirstFire) {
			return;
		}
		isFirstFire = false;
		GameObject[] enemy=GameObject.FindGameObjectsWithTag("AEnemy");
		for(int j=0;j<enemy.Length;j++){
			
			enemy[j].BroadcastMessage("FightStart",SendMessageOptions.DontRequireReceiver);
		}
		MyDefine.isFightStart = true;
	}
}
