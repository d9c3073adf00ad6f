using UnityEngine;

/// <summary>
/// The player's input flags: scope up, scope down, and a shot taken. Level clears them when the
/// level ends.
/// </summary>
public class InputItem : MonoBehaviour {

	public bool up = false;
	public bool down = false;
	public bool got = false;
}
