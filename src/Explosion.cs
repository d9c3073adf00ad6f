/*
 * Removes its own object three seconds after it starts.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	void Start () {
		Destroy (gameObject, 3f);
	}
}
