using UnityEngine;

/// <summary>
/// The player's health. Every hit is shown on the level's life bar; at zero, once, the enemies are
/// told PlayerDie and the level is lost.
/// </summary>
public class PlayerHealth : MonoBehaviour {

	public float health = 100;
	
	private bool isDead = false;
	
	public void ApplyDamage(float damage){
		if (isDead){
			return;
		}
		health -= damage;
		if (health < 0){
			health = 0;
		}
		Level.theLevel.SetLifeBar((int)health);
		
		if (health <= 0){
			isDead = true;
			GameObject[] enemys = GameObject.FindGameObjectsWithTag("AEnemy");
			for (int i = 0 ; i < enemys.Length ; i++){
				enemys[i].BroadcastMessage("PlayerDie", SendMessageOptions.DontRequireReceiver);
			}
			Level.theLevel.GameOver();
		}
	}
	
	public void SetHealth(int h){
		health = h;
	}
}
