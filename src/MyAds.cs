/*
 * Runs the game's own promotion ads: two full-screen image ads and two video ads. Their media is
 * downloaded once into an ImageCache folder under persistentDataPath and reused from there. A
 * Request method must run first, because it sets each cached path from the URL's hash code and
 * starts a download only when that file is missing. The IsLoaded methods treat an existing file as
 * ready and also load it into the UI. The Show methods then open a panel, mark that ad as shown
 * and send an analytics event. The buttons open the shown ad's link and restore the banner through
 * Ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Events;
using System.IO;
using UnityEngine.Video;

public class MyAds : MonoBehaviour
{
    #region Main
    /// <summary>
    /// The first instance wins and later copies are destroyed, as in Ads.
    /// </summary>
    public static MyAds instance = null;

    public bool hasShowLoading;
    #endregion
    #region FullAD UI

    [HeaderAttribute("---FullAD UI---")]

    #region Image
    private FileInfo AD1ImageFile;
    private FileInfo AD1IconFile;
    private FileInfo AD2ImageFile;
    private FileInfo AD2IconFile;

    /// <summary>
    /// These are null until the matching Request method runs. File.Exists returns false for null,
    /// so IsLoaded reports not ready before that point.
    /// </summary>
    private string AD1ImageCachedPathURL;
    private string AD1IconCachedPathURL;
    private string AD2ImageCachedPathURL;
    private string AD2IconCachedPathURL;
    #endregion

    [HideInInspector]
    public enum CurrentMyADName
    {
        Null, AD1, AD2
    }
    /// <summary>
    /// Tells the download button which link to open. Null means no image ad has been shown yet.
    /// </summary>
    public CurrentMyADName myCurrentADName;

    [HideInInspector]
    public enum CurrentMyVideoADName
    {
        Null, VideoAD1, VideoAD2
    }
    public CurrentMyVideoADName myCurrentVideoADName;

    /// <summary>
    /// Set by ShowAD1 and ShowAD2 and never cleared in this class, so each image ad appears at most
    /// once unless it is reset from outside.
    /// </summary>
    public bool hasShowAD1;
    public bool hasShowAD2;

    public GameObject ADUI;

    public GameObject AD1;
    public RawImage AD1Image;
    public RawImage AD1Icon;
    public Text AD1NameText;

    public GameObject AD2;
    public RawImage AD2Image;
    public RawImage AD2Icon;
    public Text AD2NameText;

    public Button ADDownloadBtn;
    public Button ADCloseBtn;

    #endregion

    #region VideoAD UI

    [HeaderAttribute("---VideoAD UI---")]

    public GameObject VideoADUI;

    #region UI
    public Button VideoADDownloadBtn;

    public VideoPlayer VideoAD1Player;
    public VideoPlayer VideoAD2Player;

    public RawImage VideoAD1Image;
    public RawImage VideoAD2Image;
    #endregion

    public Text VideoADName;

    #endregion


    #region VideoAD

    [HeaderAttribute("---VideoAD---")]

    #region Image
    private FileInfo VideoAD1File;
    private FileInfo VideoAD2File;

    private string VideoAD1CachedPathURL;
    private string VideoAD2CachedPathURL;
    #endregion

    public bool hasShowVideoAD1;
    public bool hasShowVideoAD2;

    #endregion

    #region Main
    /// <summary>
    /// The chance, from 0 to 1, that ShouldShowAD lets an image ad through. It is compared against
    /// UnityEngine.Random.value.
    /// </summary>
    public float ShowADValue = 1.0f;
    #endregion

    #region FullAD
    public string AD1Name = string.Empty;
    public string AD1IconURL = string.Empty;
    public string AD1ImageURL = string.Empty;
    public string AD1DownloadURL = string.Empty;

    public string AD2Name = string.Empty;
    public string AD2IconURL = string.Empty;
    public string AD2ImageURL = string.Empty;
    public string AD2DownloadURL = string.Empty;
    #endregion

    #region VideoAD

    public float ShowVideoADValue = 1.0f;
    /// <summary>
    /// At exactly 1, ShowVideoAD considers only video 1. At any other value, it is the chance of
    /// choosing video 1 once both videos have been shown.
    /// </summary>
    public float ShowVideoAD1Value = 0.5f;

    public string VideoAD1Name = string.Empty;
    public string VideoAD1URL = string.Empty;
    public string VideoAD1DownloadURL = string.Empty;

    public string VideoAD2Name = string.Empty;
    public string VideoAD2URL = string.Empty;
    public string VideoAD2DownloadURL = string.Empty;
    #endregion

    /// <summary>
    /// The click sound, taken from this object in Awake and played by every button handler.
    /// </summary>
    private AudioSource audioSource;


    void Awake()
    {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }


        // The buttons must be assigned in the Inspector, because the listeners are wired in Awake.
        ADDownloadBtn.onClick.AddListener(OnClickADDownloadBtn);
        ADCloseBtn.onClick.AddListener(OnClickADCloseBtn);

        VideoADDownloadBtn.onClick.AddListener(OnClickVideoADBtn);

        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {


    }


    #region Btn Onclick

    void OnClickADDownloadBtn()
    {
        audioSource.Play();

        // Opens the link of whichever image ad is current. With Null no link opens and the panel
        // just closes.
        if (myCurrentADName == CurrentMyADName.AD1)
        {
            AnalyticsEvent.Custom("Click AD1");
            Application.OpenURL(AD1DownloadURL);
        }
        if (myCurrentADName == CurrentMyADName.AD2)
        {
            AnalyticsEvent.Custom("Click AD2");
            Application.OpenURL(AD2DownloadURL);
        }


        ADUI.SetActive(false);

        // ShowAD1 and ShowAD2 hid the banner, so closing the panel brings it back.
        Ads.instance.ShowBanner();
    }

    void OnClickADCloseBtn()
    {
        audioSource.Play();

        ADUI.SetActive(false);

        Ads.instance.ShowBanner();
    }


    /// <summary>
    /// Unlike the image panel, closing the video panel leaves the banner alone.
    /// </summary>
    void OnClickVideoADBtn()
    {
        if (myCurrentVideoADName == CurrentMyVideoADName.VideoAD1)
        {
            AnalyticsEvent.Custom("Click VideoAD1");
            Application.OpenURL(VideoAD1DownloadURL);
        }
        if (myCurrentVideoADName == CurrentMyVideoADName.VideoAD2)
        {
            AnalyticsEvent.Custom("Click VideoAD2");
            Application.OpenURL(VideoAD2DownloadURL);
        }
        audioSource.Play();

        VideoADUI.SetActive(false);
    }
    #endregion

    #region Should and Show AD
    public bool ShouldShowAD()
    {
        // True only when the roll passes and at least one image ad is still unshown. For example,
        // with ShowADValue 0.3, a roll of 0.2 while AD2 is unshown gives true. Once both are shown
        // it is false whatever the roll.
        if (UnityEngine.Random.value < ShowADValue)
        {
            if (!hasShowAD1 || !hasShowAD2)
            {
                return true;
            }
            else return false;
        }
        else return false;
    }

    public void ShowAD()
    {
        if (ShouldShowAD())
        {
            // AD1IsLoaded runs first in this condition, so it starts the texture loads even when
            // AD1 was already shown. AD2 is tried only when AD1 is missing or already used.
            if (AD1IsLoaded() && !hasShowAD1)
            {
                ShowAD1();
                Ads.instance.HideBanner();
            }
            else if (AD2IsLoaded() && !hasShowAD2)
            {
                ShowAD2();
                Ads.instance.HideBanner();
            }
        }
    }

    public void ShowAD1()
    {
        Ads.instance.HideBanner();

        AD1NameText.text = AD1Name;

        // Textures load in coroutines started by AD1IsLoaded, so the panel can appear a frame or
        // more before its image and icon arrive.
        ADUI.SetActive(true);

        AD1.SetActive(true);
        AD2.SetActive(false);

        hasShowAD1 = true;
        myCurrentADName = CurrentMyADName.AD1;

        AnalyticsEvent.Custom("Show AD1");
    }

    public void ShowAD2()
    {
        Ads.instance.HideBanner();

        AD2NameText.text = AD2Name;

        ADUI.SetActive(true);

        AD1.SetActive(false);
        AD2.SetActive(true);

        hasShowAD2 = true;
        myCurrentADName = CurrentMyADName.AD2;

        AnalyticsEvent.Custom("Show AD2");
    }

    public void ShowVideoAD()
    {
        if (UnityEngine.Random.value < ShowVideoADValue)
        {
            // Both IsLoaded calls here also point the video players at their cached files, as a
            // side effect.
            Debug.Log("video ad 1 load:" + VideoAD1IsLoaded() + "  video ad2 load: " + VideoAD2IsLoaded());

            // An exact float comparison, so a value such as 0.999 takes the branch below instead.
            if (ShowVideoAD1Value == 1)
            {
                if (VideoAD1IsLoaded())
                {
                    ShowVideoAD1();
                }
            }
            else
            {
                // Each cached video is shown once first. After that, ShowVideoAD1Value is the
                // chance of picking video 1, with the other video as fallback.
                if ((!hasShowVideoAD1 && VideoAD1IsLoaded()) || (!hasShowVideoAD2 && VideoAD2IsLoaded()))
                {
                    if (!hasShowVideoAD1 && VideoAD1IsLoaded())
                    {
                        ShowVideoAD1();
                    }
                    else if (!hasShowVideoAD2 && VideoAD2IsLoaded())
                    {
                        ShowVideoAD2();
                    }
                }
                else
                {
                    // Example with ShowVideoAD1Value 0.5 and both videos already shown: a roll of
                    // 0.2 shows video 1, or video 2 if video 1's file is missing. A roll of 0.7
                    // prefers video 2 in the same way.
                    if (UnityEngine.Random.value < ShowVideoAD1Value)
                    {
                        if (VideoAD1IsLoaded())
                        {
                            ShowVideoAD1();
                        }
                        else if (VideoAD2IsLoaded())
                        {
                            ShowVideoAD2();
                        }
                    }
                    else
                    {
                        if (VideoAD2IsLoaded())
                        {
                            ShowVideoAD2();
                        }
                        else if (VideoAD1IsLoaded())
                        {
                            ShowVideoAD1();
                        }
                    }
                }
            }

        }

    }
    public void HideVideoAD()
    {
        VideoADUI.SetActive(false);

    }


    /// <summary>
    /// Only the player objects are toggled, and Play is not called here. The url was set earlier by
    /// VideoAD1IsLoaded or by the download.
    /// </summary>
    public void ShowVideoAD1()
    {

        VideoAD1Player.gameObject.SetActive(true);
        VideoAD2Player.gameObject.SetActive(false);

        VideoADName.text = VideoAD1Name;
        VideoADUI.SetActive(true);

        hasShowVideoAD1 = true;
        myCurrentVideoADName = CurrentMyVideoADName.VideoAD1;

        AnalyticsEvent.Custom("Show VideoAD1");
    }

    public void ShowVideoAD2()
    {

        VideoAD1Player.gameObject.SetActive(false);
        VideoAD2Player.gameObject.SetActive(true);

        VideoADName.text = VideoAD2Name;
        VideoADUI.SetActive(true);

        hasShowVideoAD2 = true;
        myCurrentVideoADName = CurrentMyVideoADName.VideoAD2;

        AnalyticsEvent.Custom("Show VideoAD2");
    }
    #endregion

    //判断是否下载成功
    #region Loaded
    public bool AD1IsLoaded()
    {
        // Ready only when both the image file and the icon file exist. Each true result restarts
        // both load coroutines, so repeated calls reload the textures.
        if (File.Exists(AD1ImageCachedPathURL) && File.Exists(AD1IconCachedPathURL))
        {
            StartCoroutine(LoadAD1Image());
            StartCoroutine(LoadAD1Icon());

            return true;
        }

        return false;
    }
    public bool AD2IsLoaded()
    {
        if (File.Exists(AD2ImageCachedPathURL) && File.Exists(AD2IconCachedPathURL))
        {
            StartCoroutine(LoadAD2Image());
            StartCoroutine(LoadAD2Icon());
            return true;
        }

        return false;
    }


    public bool VideoAD1IsLoaded()
    {
        // Assigns the url every time the file is found, so the player points at the cached copy
        // before it is shown.
        if (File.Exists(VideoAD1CachedPathURL))
        {
            VideoAD1Player.url = VideoAD1CachedPathURL;

            return true;
        }

        return false;
    }

    public bool VideoAD2IsLoaded()
    {
        if (File.Exists(VideoAD2CachedPathURL))
        {
            VideoAD2Player.url = VideoAD2CachedPathURL;
            return true;
        }

        return false;
    }
    #endregion

    //获得图片
    #region Request Images

    public void RequestAD1Images()
    {

        // Creates the folder that path names, so that FileInfo.Create has a directory to write
        // into.
        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }

        // The file name is the URL's string hash code; for example, a hash of -12345 gives
        // ImageCache/-12345.jpg. When that file already exists, no download starts.
        AD1ImageCachedPathURL = path + AD1ImageURL.GetHashCode() + ".jpg";
        AD1ImageFile = new FileInfo(AD1ImageCachedPathURL);

        AD1IconCachedPathURL = path + AD1IconURL.GetHashCode() + ".jpg";
        AD1IconFile = new FileInfo(AD1IconCachedPathURL);

        // The image and icon download independently, and AD1IsLoaded stays false until both files
        // have been written.
        if (!File.Exists(AD1ImageCachedPathURL))
        {
            StartCoroutine(DownloadAD1Image());
        }

        if (!File.Exists(AD1IconCachedPathURL))
        {
            StartCoroutine(DownloadAD1Icon());
        }
    }

    public void RequestAD2Images()
    {

        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }

        AD2ImageCachedPathURL = path + AD2ImageURL.GetHashCode() + ".jpg";
        AD2ImageFile = new FileInfo(AD2ImageCachedPathURL);

        AD2IconCachedPathURL = path + AD2IconURL.GetHashCode() + ".jpg";
        AD2IconFile = new FileInfo(AD2IconCachedPathURL);

        if (!File.Exists(AD2ImageCachedPathURL))
        {
            StartCoroutine(DownloadAD2Image());
        }

        if (!File.Exists(AD2IconCachedPathURL))
        {
            StartCoroutine(DownloadAD2Icon());
        }
    }
    #endregion

    public void RequestVideoAD1()
    {

        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }

        // Videos share the image cache folder and use an .mp4 extension.
        VideoAD1CachedPathURL = path + VideoAD1URL.GetHashCode() + ".mp4";
        VideoAD1File = new FileInfo(VideoAD1CachedPathURL);

        if (!File.Exists(VideoAD1CachedPathURL))
        {
            StartCoroutine(DownloadVideoAD1(VideoAD1URL));
        }
    }

    public void RequestVideoAD2()
    {

        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }

        VideoAD2CachedPathURL = path + VideoAD2URL.GetHashCode() + ".mp4";
        VideoAD2File = new FileInfo(VideoAD2CachedPathURL);

        if (!File.Exists(VideoAD2CachedPathURL))
        {
            StartCoroutine(DownloadVideoAD2(VideoAD2URL));
        }
    }

    #region Download Images

    #region AD1
    IEnumerator DownloadAD1Image()
    {
        Debug.Log("AD1Image: " + AD1ImageURL);

        WWW www = new WWW(AD1ImageURL);

        yield return www;

        // On an error nothing is written, so the file stays missing and a later Request call tries
        // the download again.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            // The texture is re-encoded as JPG before caching, whatever format was downloaded,
            // which matches the .jpg file name.
            byte[] bytes = image.EncodeToJPG();
            CreateFile(AD1ImageFile, bytes);
        }
    }

    IEnumerator DownloadAD1Icon()
    {
        Debug.Log("AD1Icon: " + AD1IconURL);

        WWW www = new WWW(AD1IconURL);

        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            byte[] bytes = image.EncodeToJPG();
            CreateFile(AD1IconFile, bytes);
        }
    }
    #endregion

    #region LoadAD1
    IEnumerator LoadAD1Image()
    {
        // Reads the cached file back through WWW with a file URL, which turns it into a texture
        // for the RawImage.
        string filePath = "file:///" + AD1ImageCachedPathURL;

        Debug.Log("getting local image:" + filePath);

        WWW www = new WWW(filePath);
        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            AD1Image.texture = image;
        }
    }

    IEnumerator LoadAD1Icon()
    {
        string filePath = "file:///" + AD1IconCachedPathURL;

        Debug.Log("getting local image:" + filePath);

        WWW www = new WWW(filePath);
        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            AD1Icon.texture = image;
        }
    }
    #endregion

    #region AD2
    IEnumerator DownloadAD2Image()
    {
        WWW www = new WWW(AD2ImageURL);

        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            byte[] bytes = image.EncodeToJPG();
            CreateFile(AD2ImageFile, bytes);
        }
    }

    IEnumerator DownloadAD2Icon()
    {
        WWW www = new WWW(AD2IconURL);

        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            byte[] bytes = image.EncodeToJPG();
            CreateFile(AD2IconFile, bytes);
        }
    }
    #endregion

    #region LoadAD2
    IEnumerator LoadAD2Image()
    {
        string filePath = "file:///" + AD2ImageCachedPathURL;

        Debug.Log("getting local image:" + filePath);

        WWW www = new WWW(filePath);
        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            AD2Image.texture = image;
        }
    }

    IEnumerator LoadAD2Icon()
    {
        string filePath = "file:///" + AD2IconCachedPathURL;

        Debug.Log("getting local image:" + filePath);

        WWW www = new WWW(filePath);
        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D image = www.texture;
            AD2Icon.texture = image;
        }
    }
    #endregion

    #region Video
    IEnumerator DownloadVideoAD1(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            // The video bytes are written unchanged, and the player is pointed at the new file at
            // once.
            byte[] video = www.bytes;

            CreateFile(VideoAD1File, video);
            VideoAD1Player.url = VideoAD1CachedPathURL;
        }
    }

    IEnumerator DownloadVideoAD2(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www != null && string.IsNullOrEmpty(www.error))
        {
            byte[] video = www.bytes;

            CreateFile(VideoAD2File, video);
            VideoAD2Player.url = VideoAD2CachedPathURL;
        }
    }
    #endregion

    void CreateFile(FileInfo fileInfo, byte[] bytes)
    {
        // FileInfo.Create creates the file or truncates an existing one before the bytes are
        // written.
        Stream sw = fileInfo.Create();
        sw.Write(bytes, 0, bytes.Length);
        sw.Close();
        sw.Dispose();
    }
    #endregion

    public string path
    {
        // Ends in a slash, so file names are appended directly; the Request methods create this
        // same folder.
        get { return Application.persistentDataPath + "/ImageCache/"; }
    }
}
