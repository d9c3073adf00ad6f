using UnityEngine;

public class MyShare : MonoBehaviour
{
    public string screenshotName = "Share.png";
    //text to be shared
    public string shareText = string.Empty;
    //subject of the text
    public string shareSubject = "Join me on this game, it's awesome!";

    void Start()
    {
        // Depends on Ads.instance having finished Awake, which builds ThisAppDownloadURL; a
        // missing Ads object throws here.
        shareText = shareSubject + " " + Ads.instance.ThisAppDownloadURL;
    }

    //call this when you need to share text
    public void ShareText()
    {
        new NativeShare()
        .SetSubject(shareSubject).SetText(shareText)
        .Share();
    }
}
