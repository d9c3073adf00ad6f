/*
 * A destructible barrel. Damage from ApplyDamagePlayer lowers its life, and the hit that takes
 * life to zero or below sets off one explosion that damages nearby AEnemy objects according to
 * distance.
 */
using UnityEngine;

public class Barrel : MonoBehaviour {
	public GameObject explosion;
	public AudioClip theClip;
	public float life=40;

	void Start () {

	}

	void explode(){
		Instantiate (explosion,gameObject.transform.position+new Vector3(0,2,0),Quaternion.identity);
		gameObject.GetComponent<AudioSource>().PlayOneShot(theClip);
		GameObject[] enemy=GameObject.FindGameObjectsWithTag("AEnemy");
		for(int j=0;j<enemy.Length;j++){
			float distance=Vector3.Distance(gameObject.transform.position,enemy[j].transform.position);
			// Damage falls off in bands: under 3 units 140, under 5 units 80, under 8 units 50,
			// farther none. An enemy 4 units away takes 80.
			if(distance<3){
				enemy[j].gameObject.BroadcastMessage("ApplyDamagePlayer",140f,SendMessageOptions.DontRequireReceiver);
			}else if(distance<5){
				enemy[j].gameObject.BroadcastMessage("ApplyDamagePlayer",80f,SendMessageOptions.DontRequireReceiver);
			}else if(distance<8){
				enemy[j].gameObject.BroadcastMessage("ApplyDamagePlayer",50f,SendMessageOptions.DontRequireReceiver);
			}
		}
		Destroy (gameObject,0.3f);
	}

	public void ApplyDamagePlayer(float damage){
		// Keeps further hits from exploding the barrel again during the 0.3 s before it is
		// destroyed.
		if (life <= 0) {
			return;
		}
		life -= damage;
		if(life<=0){
			explode ();
		}
	}
	void Update () {
	
	}
}
