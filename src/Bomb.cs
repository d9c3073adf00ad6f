/*
 * Explodes on its first collision. It hides itself, plays a sound and spawns an explosion at the
 * first contact point. It deals 140 to AEnemy objects within 3 units and 1000 to the player within
 * 4, then removes itself after half a second.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public GameObject explosion;
	private int hitDistance;
	public AudioClip theClip;
	void Start () {
		hitDistance = 3;
	}

	void OnCollisionEnter(Collision other){
		// Turning off the collider stops further collision callbacks, so the explosion happens
		// once.
		gameObject.GetComponent<MeshRenderer>().enabled=false;
		gameObject.GetComponent<BoxCollider>().enabled=false;
		Debug.Log ("bomb hit thing");
		gameObject.GetComponent<AudioSource>().PlayOneShot(theClip);
		Vector3 hitPoint = other.contacts[0].point;
		Instantiate (explosion, hitPoint, Quaternion.identity);
		GameObject[] enemy=GameObject.FindGameObjectsWithTag("AEnemy");
		for(int j=0;j<enemy.Length;j++){
			float distance=Vector3.Distance(hitPoint,enemy[j].transform.position);
			if(distance<hitDistance){
				enemy[j].gameObject.BroadcastMessage("ApplyDamagePlayer",140f,SendMessageOptions.DontRequireReceiver);
			}
		}
		if (Vector3.Distance (hitPoint, GameObject.FindGameObjectWithTag ("Player").transform.position) < 4) {
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>().ApplyDamage(1000f);
		}
		Destroy (gameObject, 0.5f);
	}

}
