// Stand-in for the NGUI widgets that the scripts use: plain components with their values. Nothing
// is drawn; a tween does not run. A click is the host sending "OnClick" to the button's object.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UISprite : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour
{
	public float volume = 1f;
}

public class TweenScale : MonoBehaviour { }
