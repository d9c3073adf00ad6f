/*
 * The first time the player enters this trigger before the fight has begun, each active AEnemy
 * object gets FightStart, and the shared flag blocks repeats.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {

	void Start () {
	
	}
	void OnTriggerEnter(Collider theOther){
		if(MyDefine.isFightStart)
		{
			return;
		}
		if(theOther.gameObject.tag == "Player")
		{
			GameObject[] enemy=GameObject.FindGameObjectsWithTag("AEnemy");
			for(int j=0;j<enemy.Length;j++){

				enemy[j].BroadcastMessage("FightStart",SendMessageOptions.DontRequireReceiver);
			}
			MyDefine.isFightStart = true;
		}
	}
}
