/*
 * Runs one play session. In Start it finds the cart, scroll, background, slot and GUI panels by
 * name and resets the run. Then, on each frame while the game is not over, it recounts the riding
 * men, checks the cart for death and moves the background from day toward night by scrolled
 * distance. On death it stops scrolling and music, stores the best distance, posts it to the
 * ranking and shows the game-over panel two seconds later; ContinueGame undoes that state and
 * drops new riders. Coins start the slot at every 100, and the slot's result id becomes a cart
 * effect, rider drops or missiles.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    private Cart cart;
    private GameObject gameGui;
	private GameObject gameOverScreen;
    private GameObject pauseBtn;
    private GameObject kinshiMark;
    private GameObject pausePanel;
	private GameObject blackScreen;
    private GameObject guardScreen;
    private ScrollManager scrollManager;
    private BgController bgController;
    private Slot slot;

    private int riderNum;
    private int coinNum;
    private int totalMan;
    private enum DayState { Day, Sunset, Night };
    private DayState dayState;

    private bool isGameOver;
    private bool isPosing;
    private bool isRecording;
    private bool isTutorial = true;
    private int resultDistance;
    private bool isNewRecord;

    /// <summary>
    /// Rider cap read by IsRiderFull, which GameEventManager consults before every drop.
    /// </summary>
    private int maxRiderNum = 120;

    void Awake()
    {
        Application.targetFrameRate = 30;
    }

    void OnApplicationPause(bool pause)
    {
        // When the app goes to the background during a recorded run, capture is stopped; nothing
        // is restarted on return.
        if (pause)
        {
            //ポーズ、終了時
            if (isRecording)
            {
                //ゲームビデオ収録中なら止める
                SingletonMonoBehaviour<LobiManager>.Instance.StopRecoding();
            }
        }
        else
        {
            //復帰時
        }
    }

    // Use this for initialization
    void Start () {
        //各オブジェクトの取得
        cart = GameObject.Find("Cart").GetComponent<Cart>();
        scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
        bgController = GameObject.Find("BgController").GetComponent<BgController>();
        gameGui = GameObject.Find("GamePlayGui");
        slot = GameObject.Find("Slot").GetComponent<Slot>();

        //各パネルの取得
        gameOverScreen = gameGui.transform.FindChild("GameOverPanel").gameObject;
        pauseBtn = gameGui.transform.FindChild("PauseButton").gameObject;
        kinshiMark = gameGui.transform.FindChild("KinshiMark").gameObject;
        pausePanel = gameGui.transform.FindChild("PausePanel").gameObject;
        blackScreen = gameGui.transform.FindChild("BlackScreen").gameObject;
        guardScreen = gameGui.transform.FindChild("GuardScreen").gameObject;

        // The panels start hidden, and the kinshi mark is hidden through the same method its timed
        // hide uses.
        ShowGameOverScreen(false);
        ShowPausePanel(false);
        hideKinshiMark();
        isPosing = false;

        // FPS表示設定.
        SingletonMonoBehaviour<AllocMem>.Instance.show = SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;

        //このゲームモードの確認（録画準備）
        checkPlayMode();

        //チュートリアルの設定
        isTutorial = !SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded || SingletonMonoBehaviour<GlobalBox>.Instance.IsForceTutorial;
        // The tutorial runs when it was never finished or is forced. It must be set before
        // gameStart, which passes isTutorial to RoadStart.
        setTutorial(isTutorial);

        gameStart();
	}

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            SingletonMonoBehaviour<CommonFuncs>.Instance.ShowQuitDialog();
        }
        // At the 30 fps target set in Awake, this collects garbage about once a second.
        if ((Time.frameCount % 30) == 0)
        {
            System.GC.Collect();
        }

        // The per-frame checks stop once isGameOver is set; ContinueGame clears the flag to resume
        // them.
        if (!isGameOver)
        {
            //存命人数のカウント
            countRiderNum();

            //死亡の判定処理
            checkDeath();

            //背景の変更の判定処理
            checkBgChange();
        }
	}

    /// <summary>
    /// Advances at most one stage per call: Day becomes Sunset at 500 and Sunset becomes Night at
    /// 1500. If the distance jumps from 400 to 1600 between frames, Sunset starts on this frame and
    /// Night on the next. Night lasts for the rest of the run; only gameStart sets Day again.
    /// </summary>
    private void checkBgChange()
    {
        if (dayState == DayState.Night) return; //夜になっていたら何もしない

        int scrollDist = scrollManager.GetDistance();

        if (dayState == DayState.Day)
        {
            //昼の時間帯の間なら指定距離で
            if (scrollDist >= 500)
            {
                //夕方に変更
                dayState = DayState.Sunset;
                bgController.BeginSunset();
            }
        }
        else if (dayState == DayState.Sunset)
        {
            //夕方の時間帯の間なら指定距離で
            if (scrollDist >= 1500)
            {
                //夜に変更
                dayState = DayState.Night;
                bgController.BeginNight();
            }
        }
    }

    private void setTutorial(bool useTutorial)
    {
        // During the tutorial the pause button is disabled. EndTutorial enables it again and saves
        // that the tutorial is finished, so later runs skip it.
        if (useTutorial)
        {
            cart.SetTutorial(true);
            this.GetComponent<TutorialController>().StartTutorial();
            pauseBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            cart.SetTutorial(false);
            this.GetComponent<TutorialController>().DisableTutorial();
        }
    }

    public void EndTutorial()
    {
        cart.SetTutorial(false);
        SingletonMonoBehaviour<SaveManager>.Instance.Info_TutoEnded = true;
        pauseBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }

    private void checkPlayMode()
    {
        int playMode = SingletonMonoBehaviour<GlobalBox>.Instance.PlayMode;
        //録画モードの判定
        isRecording = false;
        // Only PlayMode 1 turns recording on; any other value leaves it off.
        if(playMode == 1){
            //ゲームビデオ収録開始
            isRecording = true;
        }
        Debug.Log("PlayMode isRecording:" + isRecording +"(" + playMode + ")");
    }

    /// <summary>
    /// Resets the counters, so GetNewManId starts from 1 again and a new best can be detected. Then
    /// it starts the scroll, the optional recording, the music and the start voice, and moves the
    /// icon ad to the top right.
    /// </summary>
    private void gameStart()
    { 
        Debug.Log("Game Start.");

        //ゲーム状態のリセット
        riderNum = 0;
        coinNum = 0;
        totalMan = 0;
        isGameOver = false;

        resultDistance = 0;
        isNewRecord = false;
        
        cart.ResetCart(false);

        dayState = DayState.Day;
        scrollManager.RoadStart(isTutorial);
        scrollManager.RegularScroll();
        
        cart.ResetCart(false);

        if (isRecording)
        {
            //ゲームビデオ収録開始
            SingletonMonoBehaviour<LobiManager>.Instance.StartRecoding();
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving();
        SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Start();
        SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos(AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT);
    }

    private void gameOver()
    {
        Debug.Log("Game Over.");
        // Set first, so Update stops the per-frame checks and checkDeath cannot start a second
        // game over.
        isGameOver = true;

        scrollManager.EndScroll();

        SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_GameOver();

        // The parameterless overload runs after the delay; by then recordResult below has set
        // resultDistance, which the panel displays.
        Invoke("ShowGameOverScreen", 2.0f);

        if (isRecording)
        {
            //ゲームビデオ収録停止
            SingletonMonoBehaviour<LobiManager>.Instance.StopRecoding(2.0f);
        }

        //結果の判定/ベストレコードの記録
        recordResult();

        //スコア送信
        postResult();
        SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos(AdManager.AdAlignVertical.BOTTOM, AdManager.AdAlignHorizontal.RIGHT);
    }

    public void ContinueGame()
    {
        // Reverses gameOver's state and schedules four drops half a second apart, up to twelve
        // men, with each drop checked against the rider cap on its own.
        isGameOver = false;
        ShowGameOverScreen(false);
        gameGui.GetComponent<GameGuiEventHandler>().ShowContinuePanel(false);
        gameGui.GetComponent<GameGuiEventHandler>().ShowContinuePreparePanel(false);
        scrollManager.RegularScroll();

        cart.ResetCart(true);
        SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(1.0f);
        SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(1.5f);
        SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(2.0f);
        SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(2.5f);
        
        if (isRecording)
        {
            //ゲームビデオ収録開始
            SingletonMonoBehaviour<LobiManager>.Instance.StartRecoding();
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving();
    }

    private void checkDeath()
    {
        // The isGameOver check stops a dead cart from calling gameOver again on every frame.
        if (!cart.IsAlive() && !isGameOver)
        {
            gameOver();
        }
    }

	public void ShowGameOverScreen(bool show)
	{
		gameOverScreen.SetActive (show);
        if (show)
        {
            // ResetDisp receives the current and best distances only when the panel is being
            // shown.
            gameOverScreen.GetComponent<GameOver>().ResetDisp(GetNowRecord(), GetBestRecord());
        }
	}

    public void ShowGameOverScreen()
    {
        ShowGameOverScreen(true);
    }

    public void ShowPausePanel(bool show)
    {
        pausePanel.SetActive(show);
    }

    public void PauseGame()
    {
        isPosing = true;
        ShowPausePanel(true);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Pause();
        // A time scale of 0 also holds back pending Invoke calls, such as delayed rider drops,
        // until ResumePause sets it back to 1.
        Time.timeScale = 0f;
    }

    public void ResumePause()
    {
        Time.timeScale = 1f;
        isPosing = false;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide();
        ShowPausePanel(false);
    }

    public bool IsPosing()
    {
        return isPosing;
    }

    public void ShowBlackScreen(bool show)
    {
        blackScreen.SetActive(show);
    }

    public void ShowGuardScreen(bool show)
    {
        guardScreen.SetActive(show);
    }

    public int GetRiderNum()
    {
        return riderNum;
    }

    public int GetMaxRiderNum()
    {
        return maxRiderNum;
    }

    public bool IsRiderFull()
    {
        // riderNum holds the count from the latest Update, not a count updated at each spawn.
        if (riderNum >= maxRiderNum)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetNewManId()
    {
        // Increments before returning, so the first id after gameStart is 1.
        totalMan++;
        return totalMan;
    }

    private void countRiderNum()
    {
        int liveNum = 0;
        // Counts only objects tagged Men whose Man component reports riding, so every object with
        // that tag must carry a Man component.
        GameObject[] men = GameObject.FindGameObjectsWithTag("Men");
        foreach (GameObject man in men)
        {
            if (man.GetComponent<Man>().IsRiding())
            {
                liveNum++;
            }
        }
        riderNum = liveNum;

        //BGMのUpdate
        if (!isGameOver)
        {
            // Pinch music needs no riders, a distance of at least 100 and a scroll pattern of 3 or
            // more. With no riders below distance 100, the driving music is requested instead;
            // with no riders but a lower pattern, nothing is requested. This runs every frame, so
            // these play calls repeat each frame.
            if (riderNum <= 0
                && scrollManager.GetDistance() >= 100)
            {
                if (scrollManager.GetPetternNum() >= 3) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Pinch();
                }
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Driving();
            }
        }
    }

    public void ShowKinshiMark()
    {
        // While the mark is visible, further calls do nothing, so the sound plays once per display
        // and only one timed hide is queued.
        if(!kinshiMark.activeSelf){
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_MaxMen();
            kinshiMark.SetActive(true);
            Invoke("hideKinshiMark", 1.0f);
        }
    }

    private void hideKinshiMark()
    {
        kinshiMark.SetActive(false);
    }

    public int GetNowRecord()
    {
        return resultDistance;
    }

    public int GetBestRecord()
    {
        int best = SingletonMonoBehaviour<SaveManager>.Instance.Rec_Best;
        return best;
    }

    public bool IsNewRecord()
    {
        return isNewRecord;
    }

    private void recordResult()
    {
        resultDistance = scrollManager.GetDistance();
        int best = GetBestRecord();
        // A negative stored best always counts as beaten. Otherwise the run must exceed the best,
        // so a tie is not a new record.
        if (best < 0 || (best >= 0 && best < resultDistance))
        { 
            //ベスト記録被りなし
            Debug.Log("save Best Record.");
            isNewRecord = true;
            SingletonMonoBehaviour<SaveManager>.Instance.Rec_Best = resultDistance;
        }
    }

    private void postResult()
    {
        // A distance of zero is never posted.
        if (resultDistance > 0)
        {
            SingletonMonoBehaviour<LobiManager>.Instance.PostRanking(resultDistance);
        }
    }

    public int EstimateResult()
    {
        // Returns 1 when a new record is already set or the distance is at least 1000, 0 from 300
        // up to 999, and -1 below 300; for example, 650 gives 0. It overwrites resultDistance with
        // the current distance.
        if (isNewRecord) return 1;

        resultDistance = scrollManager.GetDistance();
        if (resultDistance < 300) return -1;
        if (resultDistance < 1000) return 0;
        return 1;
    }

    public void AddCoinNum(int addNum)
    {
        coinNum += addNum;
        // Every 100 coins start the slot and the rest is kept: at 98 coins, adding 5 leaves 3 and
        // starts it. Only one 100 is taken per call, which is enough since the count starts below
        // 100 and the largest step is 30.
        if (coinNum >= 100)
        {
            coinNum -= 100;
            slot.SlotStart();
        }
    }

    public void AddCoinLv1()
    {
        AddCoinNum(2);
    }

    public void AddCoinLv2()
    {
        AddCoinNum(5);
    }

    public void AddCoinLv3()
    {
        AddCoinNum(30);
    }

    public int GetCoinNum()
    {
        return coinNum;
    }

    public void InvokeSlotResult(int hitId)
    {
        // Results that arrive after the cart has died are ignored.
        if (!cart.IsAlive()) return;

        switch (hitId)
        {
            case 0:
                cart.SetMuteki();
                break;

            case 1:
                cart.SetJet();
                break;

            // Two drops half a second apart, up to six men.
            case 2:
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen();
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(0.5f);
                break;

            // Ten drops from 0 to 4.5 seconds, up to thirty men, with each one stopped by the
            // rider cap if it is reached.
            case 3:
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen();
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(0.5f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(1.0f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(1.5f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(2.0f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(2.5f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(3.0f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(3.5f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(4.0f);
                SingletonMonoBehaviour<GameEventManager>.Instance.DropMen(4.5f);
                break;

            case 4:
                SingletonMonoBehaviour<GameEventManager>.Instance.LaunchMissiles();
                break;

            default:
                break;
        }
    }
}
