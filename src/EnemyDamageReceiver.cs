using UnityEngine;

/// <summary>
/// Takes the damage of barrels, bombs and the player's shots. Each hit is sent to the enemy as Hit;
/// once the hit points are gone, Die is sent once with the damage of the last hit.
/// </summary>
public class EnemyDamageReceiver : MonoBehaviour {

	public float hitPoints = 100;
	
	private bool isDead = false;
	
	public void ApplyDamagePlayer(float damage){
		if (isDead){
			return;
		}
		SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
		hitPoints -= damage;
		if (hitPoints <= 0){
			isDead = true;
			SendMessage("Die", (int)damage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
