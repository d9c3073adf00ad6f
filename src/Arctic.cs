/*
 * Moves an object in a straight line across the scene. It starts at one of six marker points under
 * ArcticPos and heads for a random point on the opposite side. It is destroyed once its x leaves
 * the range -70 to 70.
 */
using UnityEngine;

public class Arctic : MonoBehaviour {
	private Transform mTransform;

	private float speed = 20;

	private Vector3[] positions = new Vector3[6]{Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero};

	private Vector3 theOtherPos = Vector3.zero;

	private Vector3 theStartPos = Vector3.zero;

	private Vector3 direction = Vector3.zero;
	void Start () {
		Transform arcPosT= GameObject.Find ("ArcticPos").transform;
		positions [0] = arcPosT.Find ("RC").position;
		positions [1] = arcPosT.Find ("RR").position;
		positions [2] = arcPosT.Find ("RL").position;

		positions [3] = arcPosT.Find ("LC").position;
		positions [4] = arcPosT.Find ("LL").position;
		positions [5] = arcPosT.Find ("LR").position;

		mTransform = gameObject.transform;
		int startID = Random.Range (0, 6);
		theStartPos = positions [startID];
		mTransform.position = theStartPos;
		int endID;
		// Indices 0–2 are the R markers and 3–5 the L markers, so the end is always on the other
		// side. Integer Random.Range excludes its upper bound, so startID 1 gives endID 3, 4 or 5.
		if (startID < 3) {
			endID = Random.Range (3, 6);
		} else {
			endID = Random.Range (0, 3);
		}
		theOtherPos = positions [endID];
		direction = Vector3.Normalize (theOtherPos - theStartPos);
		mTransform.forward = direction;
		Debug.Log ("direction"+direction);
		Debug.Log ("forward"+mTransform.forward);

	}

	void Update () {
		if (mTransform.position.x > 70||mTransform.position.x<-70) {
			Destroy (gameObject);
			return;
		}
		// Moves 2.2 units per second along the fixed world direction, whatever the object's
		// rotation is.
		mTransform.Translate (direction*(2.2f)*Time.deltaTime,Space.World);
	}
}
