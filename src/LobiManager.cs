/*
 * Wraps the Lobi SDK bridges for profile, ranking, gameplay video capture and video posting,
 * running as one instance that persists across scenes. Most calls return early when isUsingLobi is
 * false. SDK results come back as messages to this object's name and a named method, so the
 * callback method names and the object name must stay as registered. Events are appended to
 * videoPostRes, which OnGUI shows as an on-screen log when showLobiLog is on.
 */
using UnityEngine;
using Kayac.Lobi.SDK;
using LitJson;


public class LobiManager : SingletonMonoBehaviour<LobiManager> {

    private bool isUsingLobi = true;

    private bool showLobiLog = false;
    private string videoPostRes;

    void Awake()
    {
        if (this != Instance)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        videoPostRes = string.Empty;

        if (!isUsingLobi) return;

        // Only the post-video dismissal is registered here; the ranking callback is named in each
        // SendRanking call.
        LobiRecBridge.RegisterDismissingPostVideoViewNotification(this.name, "DismissingPostVideoViewCallback");
    }


    //--基本機能--//
    public void PresentProfile()
    {
        if (!isUsingLobi) return;

        LobiCoreBridge.PresentProfile();
    }

    public void PresentAdWall()
    {
        LobiCoreBridge.PresentAdWall();
    }

    public void PostRanking(long distance)
    {
        if (!isUsingLobi) return;

        // The score is sent only when the core SDK reports ready; otherwise it is dropped with no
        // retry.
        if (LobiCoreBridge.IsReady())
        {
            LobiRankingAPIBridge.SendRanking(this.name, "SendRankingCallback", "SCHR_RNK", distance);
        }
    }

    public void PresentRanking()
    {
        if (!isUsingLobi) return;

        LobiRankingBridge.PresentRanking();
    }

    //--動画機能--//
    public bool IsRecSupportedDevice()
    {
        if (!isUsingLobi) return false;

        //ゲームビデオがこの機種で可能かの判定
        return LobiRecBridge.IsSupported();
    }

    public void StartRecoding()
    {
        if (!isUsingLobi) return;

        Debug.Log("StartRecoding.");

        float screenPixW = Screen.width;
        float screenPixH = Screen.height;
        float screenDpi = Screen.dpi;
        Debug.Log("screenPixW:" + screenPixW + ", screenPixH:" + screenPixH + ", screenDpi:" + screenDpi);
        
        //retina iPhoneのみ等倍化
        float modScale = 1f;
        // Screens above 160 dpi are halved before placing the wipe. For a 640 by 1136 screen at
        // 326 dpi that gives 320 by 568, so viewStartY is (568 - 180.28) / 2, about 193.86, and
        // the wipe sits at about (10, 203.86).
        if (screenDpi > 160) modScale = 2f;
        float modW = screenPixW / modScale;
        float modH = screenPixH / modScale;

        float viewStartX = 0f;
        // viewStartY is half of the height left after subtracting 0.5633803 times the width; the
        // wipe is then placed 10 in from the left and from that offset.
        float viewStartY = (modH - modW * 0.5633803f)/2f;
        float posX = viewStartX + 10f;
        float posY = viewStartY + 10f;

        LobiRecBridge.SetLiveWipeStatus(LobiRecBridge.LiveWipeStatus.InCamera);
        LobiRecBridge.SetWipePositionX(posX);
        LobiRecBridge.SetWipePositionY(posY);
        LobiRecBridge.SetWipeSquareSize(50);
        LobiRecBridge.SetMicEnable (true);
        LobiRecBridge.SetMicVolume (1.0f);
        LobiRecBridge.SetGameSoundVolume (0.2f);
        LobiRecBridge.SetCapturePerFrame(3);
        LobiRecBridge.StartCapturing();

        videoPostRes += "StartRecoding\n";
    }

    public void StopRecoding()
    {
        if (!isUsingLobi) return;

        Debug.Log("StopRecoding.");
        LobiRecBridge.StopCapturing();

        videoPostRes += "StopRecoding\n";
    }

    public void StopRecoding(float delay)
    {
        // This overload does not check isUsingLobi itself; the parameterless overload run by
        // Invoke does.
        Invoke("StopRecoding", delay);
    }

    public void PresentLobiPost(long distance)
    {
        if (!isUsingLobi) return;

        bool isSupported = LobiRecBridge.IsSupported();
        videoPostRes += "[isSupported:" + isSupported + "]\n";
        string postMessage;
        // The message language follows IsJapanese, and no image is attached because imageUrl stays
        // empty.
        if (SingletonMonoBehaviour<CommonFuncs>.Instance.IsJapanese())
        {
            postMessage = "『SHOPPING CART HIGHWAY R』で " + distance + "m 到達！";
        }
        else
        {
            postMessage = "Reached " + distance + "m at SHOPPING CART HIGHWAY R.";
        }
        string imageUrl = string.Empty; //投稿に添付する画像のURL 例）http://example.com/poster.png
        Debug.Log("PresentLobiPost.");
        LobiRecBridge.PresentLobiPost(postMessage, imageUrl, distance, string.Empty);
        videoPostRes += "PresentLobiPost called.\n";
    }

    public void PresentLobiMovieList()
    {
        if (!isUsingLobi) return;

        LobiRecBridge.PresentLobiPlay();
    }

    //--Callback--//
    public void SendRankingCallback(string message)
    {
        Debug.Log("SendRankingCallback");
        Debug.Log(message);
    }

    public void GetRankingCallback(string message)
    {
        Debug.Log("GetRankingCallback");
        Debug.Log(message);
    }

    public void GetRankingListCallback(string message)
    {
        Debug.Log("GetRankingListCallback");
        Debug.Log(message);
    }

    public void DismissingPostVideoViewCallback(string message)
    {
        // Appends the dismissal message to the on-screen log.
        videoPostRes += "\n <callback>" + message;
        Debug.Log(message);
    }
    public void OnGUI()
    {
        if (showLobiLog)
        {
            // Draws the box and label at fixed pixel positions in the top-left corner.
            GUI.Box(new Rect(5, 5, 310, 180), string.Empty);
            GUI.Label(new Rect(10, 5, 1000, 200), videoPostRes);
        }
    }
}
