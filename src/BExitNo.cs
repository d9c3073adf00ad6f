/*
 * Clicking destroys this button's parent object, clears the shared exit-panel flag and shows the
 * banner again.
 */
using UnityEngine;

public class BExitNo : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
    }

    void OnClick()
    {
        gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
        Destroy(gameObject.transform.parent.gameObject);
        MyDefine.isShowExitPanel = false;
		Ads.instance.ShowBanner();
    }
}
