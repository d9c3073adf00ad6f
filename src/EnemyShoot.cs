using UnityEngine;

/// <summary>
/// An enemy's gun. Attack is sent by the enemy's ShootTrue and ShootFalse animation events: one shot
/// that hits by hitPercentage and takes damage off the player's health.
/// </summary>
public class EnemyShoot : MonoBehaviour {

	private int hitPercentage = 20;
	private int damage = 6;
	
	public void SetHitPercentage(int p){
		hitPercentage = p;
	}
	
	public void SetDamage(int d){
		damage = d;
	}
	
	void Attack(bool isShoot){
		if (Random.Range(0,100) < hitPercentage){
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>().ApplyDamage(damage);
		}
	}
}
