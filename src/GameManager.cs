/*
 * Runs one level with a fire character and an ice character. It tracks which one is controlled and
 * points the camera at it, counts stars and keys, detects the win, and drives the revive, pause,
 * skip, victory and navigation pages. Awake loads this level's record from a JSON resource, and
 * the revive cost, replay reward and bonus coins are all read from that record. Update handles
 * swapping and latches the win, which starts victory, then pVic, then the delayed victory page.
 * Button handlers check the SDK channel string and may request an ad before they change pages,
 * gold, Time.timeScale or the scene.
 */
using System.Collections;
using DG.Tweening;
using ExaGames.Common.TimeBasedLifeSystem;
using GameTool;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Checked by btnNext, which only advances when a life can be consumed at
    /// GameConfig.StaminaCost.
    /// </summary>
    [SerializeField] private LivesManager livesManager;

    /// <summary>
    /// Three star icons on the victory page, switched on by AddStar; indices 0 to 2 must exist.
    /// </summary>
    [SerializeField] private GameObject[] starsObj;
    [SerializeField] private Text goldCompleteText;
    [SerializeField] private Text bonusStarText;
    [SerializeField] private Text reviveCostText;
    [SerializeField] private Text coinRewardText;
    [SerializeField] private Text skipPriceText;
    [SerializeField] private GameObject rewardButtonVic;


    /// <summary>
    /// Camera rig whose target list always holds exactly one entry, the controlled character, after
    /// Awake and after each swap.
    /// </summary>
    private ProCamera2D proCamera2D;
    /// <summary>
    /// Record for the current level, matched by levelID in Awake; stays unset if no entry matches.
    /// </summary>
    private LevelInfoData levelInfoData;
    private bool firstwin;
    /// <summary>
    /// Star rating 0 to 3 earned so far, raised by FindStar and used for the victory reward and
    /// AddStar.
    /// </summary>
    private int star;

    /// <summary>
    /// Camera targets wrap the two players' transforms so a swap can just clear the target list and
    /// add the other wrapper.
    /// </summary>
    private CameraTarget malePlayer = new CameraTarget();
    private CameraTarget femalePlayer = new CameraTarget();

    /// <summary>
    /// Number of collectable stars in the level, counted up by InitStar calls.
    /// </summary>
    private int starCount;
    /// <summary>
    /// Stars picked up so far; starPercent is starCollect / starCount and drives the slider.
    /// </summary>
    private int starCollect;
    private float starPercent;

    [SerializeField] private Slider starSlider;
    /// <summary>
    /// True while the fire character is controlled, false for the ice one; Update flips it on swap
    /// and chooses arrows and the camera target from it.
    /// </summary>
    public bool fire;
    /// <summary>
    /// Swap button whose CurrentState is compared against ButtonState values in Update.
    /// </summary>
    public touchButton btnSwap;
    public Text textlv;
    private int levelIndex;

    [SerializeField] private GameObject keyFire;
    [SerializeField] private GameObject keyIce;


    /// <summary>
    /// Set once the door flags are satisfied; together with isCalWin it makes the victory sequence
    /// start only once.
    /// </summary>
    public bool win;

    public GameObject Pfire, Pwater;
    public bool wined;
    /// <summary>
    /// Latch so the victory coroutine and the door openings run only on the first frame win is
    /// seen.
    /// </summary>
    private bool isCalWin;
    /// <summary>
    /// Debounce for the swap button: cleared after one toggle so holding the button does not flip
    /// every frame.
    /// </summary>
    private bool swap;


    public bool isSale;

    private int counths;

    /// <summary>
    /// States read from btnSwap.CurrentState; Held triggers a swap and None re-arms it.
    /// </summary>
    public enum ButtonState
    {
        None,
        PressedDown,
        Released,
        Held
    }


    /// <summary>
    /// Scene anchors whose world positions are exposed by the GetWordPosition methods at the end of
    /// the class.
    /// </summary>
    [SerializeField] private Transform coinTrans;
    [SerializeField] private Transform keyFTrans;
    [SerializeField] private Transform keyITrans;
    public GameObject EffectStar;

    /// <summary>
    /// Looks up the level record before base.Awake, wires both player transforms into camera
    /// targets, and hides the key icons until FindKey shows them.
    /// </summary>
    public override void Awake()
    {
        var index = GameConfig.CurrentLevelID;
        // ItemInfo JSON holds every level's data; the loop keeps the first entry whose levelID
        // equals GameConfig.CurrentLevelID.
        var jsonText = Resources.Load<TextAsset>("ItemInfo").text;
        var gameData = JsonUtility.FromJson<GameData>(jsonText);
        foreach (var levelInfo in gameData.levelsInfo)
        {
            if (levelInfo.levelID == index)
            {
                levelInfoData = levelInfo;
                break;
            }
        }

        base.Awake();
        // Both tags must resolve to objects in the scene or FindWithTag returns null and the
        // transform access throws.
        malePlayer.TargetTransform = GameObject.FindWithTag("Player").transform;
        femalePlayer.TargetTransform = GameObject.FindWithTag("PlayerIce").transform;
        proCamera2D = Camera.main.GetComponent<ProCamera2D>();
        // Clearing first ensures only the currently controlled character is followed, whatever
        // targets the camera had in the scene.
        proCamera2D.CameraTargets.Clear();
        if (fire)
        {
            proCamera2D.CameraTargets.Add(malePlayer);
        }
        else
        {
            proCamera2D.CameraTargets.Add(femalePlayer);
        }

        levelIndex = SceneManager.GetActiveScene().buildIndex;
        keyFire.SetActive(false);
        keyIce.SetActive(false);
    }

    /// <summary>
    /// Seeds the PlayerPrefs counters with 0 when absent so later GetInt reads and increments start
    /// from a known value, then resets per-level flags.
    /// </summary>
    private void Start()
    {
        if (!PlayerPrefs.HasKey("saveInviRate"))
        {
            PlayerPrefs.SetInt("saveInviRate", 0);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("PlayerDies"))
        {
            PlayerPrefs.SetInt("PlayerDies", 0);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("SaleAds"))
        {
            PlayerPrefs.SetInt("SaleAds", 0);
            PlayerPrefs.Save();
        }
        
        if (!PlayerPrefs.HasKey("inviPopAds"))
        {
            PlayerPrefs.SetInt("inviPopAds", 0);
            PlayerPrefs.Save();
        }


        counths = 0;
        wined = false;
        // Pet flags are shared static state in GameConfig, so each level start clears them for
        // both characters.
        GameConfig.HasPetF = GameConfig.HasPetI = false;
        Pfire = GameObject.FindWithTag("Player");
        Pwater = GameObject.FindWithTag("PlayerIce");
        isCalWin = false;
        swap = true;
        Debug.Log("初始化swap为：" + swap);
        // Once the SaleAds counter reads exactly 5, the inviPopAds flag is set to 1.
        if (PlayerPrefs.GetInt("SaleAds") == 5)
        {
            PlayerPrefs.SetInt("inviPopAds",1);
            PlayerPrefs.Save();
        }


        textlv.text = "关卡 " + GameConfig.CurrentLevel;
        // The level label stays in place for 2.5 seconds, then slides to local y 800 over 2
        // seconds.
        textlv.rectTransform.DOLocalMoveY(800f, 2.0f).SetDelay(2.5f);

        starSlider.value = starPercent;
    }

    /// <summary>
    /// Runs each frame: shows the controlled character's arrow, handles the swap button, and checks
    /// the door flags for a win.
    /// </summary>
    private void Update()
    {
        if (fire == true)
        {
            FireController.Instance.arrow.SetActive(true);
            IceController.Instance.arrow.SetActive(false);
        }
        else
        {
            FireController.Instance.arrow.SetActive(false);
            IceController.Instance.arrow.SetActive(true);
        }

        // A toggle needs Held with swap still true; swap is then cleared so a long hold yields a
        // single swap and a single star effect.
        if (btnSwap.CurrentState == ButtonState.Held && swap == true)
        {
            Debug.Log("变换身份");
            fire = !fire;
            swap = false;
            if (fire)
            {
                Instantiate(EffectStar, Pfire.transform.position, Pfire.transform.rotation);
            }
            else
            {
                Instantiate(EffectStar, Pwater.transform.position, Pwater.transform.rotation);
            }
            
            // The camera target list is rebuilt with just the newly controlled character's
            // wrapper.
            proCamera2D.CameraTargets.Clear();
            if (fire)
            {
                proCamera2D.CameraTargets.Add(malePlayer);
            }
            else
            {
                proCamera2D.CameraTargets.Add(femalePlayer);
            }
        }

        // && binds tighter than ||, so this reads as None, or Released with swap already true.
        if (btnSwap.CurrentState == ButtonState.None ||
            btnSwap.CurrentState == ButtonState.Released && swap == true)
        {
            swap = true;
           
        }


        // Win needs both the fire and ice door flags, or the single alternate door flag alone; all
        // three are static flags on the door classes.
        if ((OpenDoor.openFire && openDoorIce.openIce) || (openDoorVa.openVa))
        {
            win = true;
        }

        // The isCalWin latch keeps the doors and the victory coroutine from being started again on
        // later frames while win stays true.
        if (win && !isCalWin)
        {
            Debug.Log(1);
            wined = true;
            isCalWin = true;
            FireController.Instance.OpenDoor();
            IceController.Instance.OpenDoor();
            StartCoroutine(victory());
        }
    }


    /// <summary>
    /// Stores Rated = 1 so the five-win check in OnDelayVictory stops matching, then returns to the
    /// previous page.
    /// </summary>
    public void btnYesRate()
    {
        AudioManager.Instance.Shot("Click");
        PlayerPrefs.SetInt("Rated", 1);
        PlayerPrefs.Save();
        FBAnalyticsHandle.RateGame();
        UIManager.Instance.ShowPreviousPage();
    }

    public void btnLaterRate()
    {
        AudioManager.Instance.Shot("Click");
        // Rated = 0 keeps the rating check active; this value is not flushed with Save here.
        PlayerPrefs.SetInt("Rated", 0);
        UIManager.Instance.ShowPreviousPage();
    }

    /// <summary>
    /// Gold revive: with enough gold, a channel-specific ad may be requested, then each dead
    /// character is revived, the cost deducted and coin displays refreshed; otherwise a toast
    /// shows.
    /// </summary>
    public void yesHoiSinh()
    {
        AudioManager.Instance.Shot("Click");
        // Example: coinRevive 50 and Gold 50 passes the >= check and leaves Gold at 0; Gold 49
        // shows the toast.
        if (GameConfig.Gold >= levelInfoData.coinRevive)
        {
            if (SDKManager.GetInstance().channel == "MI")
            {
                Debug.Log("点击了复活界面的金币复活按钮");
            }
            else if (SDKManager.GetInstance().channel == "OPPO")
            {
                Debug.Log("点击了复活界面的金币复活按钮");
                SDKManager.GetInstance().AdShowRequest_Unity(3, 10838);
            }
            else if (SDKManager.GetInstance().channel == "VIVO")
            {
                Debug.Log("点击了复活界面的金币复活按钮");
                SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
            }
            else if (SDKManager.GetInstance().channel == "TOUTIAO")
            {
                Debug.Log("点击了复活界面的金币复活按钮");
            }
            else if (SDKManager.GetInstance().channel == "HUAWEI")
            {
            }
            else if (SDKManager.GetInstance().channel == "TAPTAP")
            {
                Debug.Log("点击了复活界面的金币复活按钮");
                SDKManager.GetInstance().ShowV3InterAD();
            }

            // Each character is checked separately, so only the ones whose Die flag is set get
            // hoisinh.
            if (FireController.Instance.Die)
            {
                Pfire.GetComponent<FireController>().hoisinh();
            }

            if (IceController.Instance.Die)
            {
                Pwater.GetComponent<IceController>().hoisinh();
            }

            GameConfig.Gold -= levelInfoData.coinRevive;
            this.PostEvent(EventID.UpdateCoin);
        }
        else
        {
            ToastMgr.Instance.Show("金币不足");
        }
    }

    /// <summary>
    /// Video revive: matched channels set videoState to "1" and request a reward video, and the
    /// revive itself is not granted here; unmatched channels revive immediately through
    /// YesHoiSinhAds.
    /// </summary>
    public void ReviveButtonOnClick()
    {
        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了复活界面的看视频复活按钮");
            SDKManager.GetInstance().videoState = "1";
            SDKManager.GetInstance().ShowMIRewardVideoAD();
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了复活界面的看视频复活按钮");
            SDKManager.GetInstance().videoState = "1";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了复活界面的看视频复活按钮");
            SDKManager.GetInstance().videoState = "1";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了复活界面的看视频复活按钮");
            SDKManager.GetInstance().videoState = "1";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了复活界面的看视频复活按钮");
            SDKManager.GetInstance().videoState = "1";
            SDKManager.GetInstance().ShowV3RewardVideoAD();
        }
        else
        {
            Debug.Log("其他渠道免费获取");
            YesHoiSinhAds();
        }

        AudioManager.Instance.Shot("Click");
    }
    
    /// <summary>
    /// Revives whichever characters are dead with no gold cost, then refreshes coin displays.
    /// </summary>
    public void YesHoiSinhAds()
    {
        if (FireController.Instance.Die)
        {
            Pfire.GetComponent<FireController>().hoisinh();
        }

        if (IceController.Instance.Die)
        {
            Pwater.GetComponent<IceController>().hoisinh();
        }
        this.PostEvent(EventID.UpdateCoin);
    }

    /// <summary>
    /// Counts the death in PlayerPrefs, freezes gameplay with Time.timeScale 0, and opens the
    /// revive page with the level's revive cost.
    /// </summary>
    public void die()
    {
        PlayerPrefs.SetInt("PlayerDies", PlayerPrefs.GetInt("PlayerDies") + 1);
        PlayerPrefs.Save();
        Time.timeScale = 0;
        UIManager.Instance.ShowPage("RevivePage");
        reviveCostText.text = "消耗金币: " + levelInfoData.coinRevive;
    }
    
    /// <summary>
    /// The TimeRewardPage is shown inside the ShowFull callback, whatever its success flag.
    /// </summary>
    public void OnPressGoldFree()
    {
        API.Instance.ShowFull(success=>
        {
            UIManager.Instance.ShowPage("TimeRewardPage");
        });
    }

    /// <summary>
    /// Declining revive shows a full ad, and the GameOverPage opens in its callback whatever the
    /// success flag.
    /// </summary>
    public void noHoiSinh()
    {
        AudioManager.Instance.Shot("Click");
        API.Instance.ShowFull(success=>
        {
            UIManager.Instance.ShowPage("GameOverPage");
        });
    }

    /// <summary>
    /// The pause page opens on every channel, including unmatched ones; the ad request depends on
    /// the channel, and timeScale 0 freezes gameplay.
    /// </summary>
    public void btnPause()
    {
        AudioManager.Instance.Shot("Click");
        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了游戏界面的暂停按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了游戏界面的暂停按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10838);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了游戏界面的暂停按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了游戏界面的暂停按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3,11045);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了游戏界面的暂停按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        UIManager.Instance.ShowPage("PausePage");
        Time.timeScale = 0;
    }

    /// <summary>
    /// Restores timeScale to 1 so gameplay resumes after the previous page is shown.
    /// </summary>
    public void btnResume()
    {
        AudioManager.Instance.Shot("Click");
        UIManager.Instance.ShowPreviousPage();
        Time.timeScale = 1;
    }

    /// <summary>
    /// Paid skip: deducts GameConfig.SkipPrice and goes straight to the victory flow via pVic, so
    /// the current star count is saved as the result.
    /// </summary>
    public void btnSkipLevel()
    {
        if (GameConfig.Gold >= GameConfig.SkipPrice)
        {
            GameConfig.Gold -= GameConfig.SkipPrice;
            pVic();
        }
        else
        {
            ToastMgr.Instance.Show("你没有足够的金币");
        }
    }
    
    /// <summary>
    /// Free skip: matched channels refuse when FreeSkipTimes equals 2, else set videoState "2" and
    /// request a reward video without granting the skip here; unmatched channels call pVic
    /// directly.
    /// </summary>
    public void SkipButtonOnClick()
    {
        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了跳过界面的免费跳过按钮");
            if (SDKManager.GetInstance().FreeSkipTimes == 2)
            {
                ToastMgr.Instance.Show("今天跳过关卡次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "2";
                SDKManager.GetInstance().ShowMIRewardVideoAD();
            }
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了跳过界面的免费跳过按钮");
            if (SDKManager.GetInstance().FreeSkipTimes == 2)
            {
                ToastMgr.Instance.Show("今天跳过关卡次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "2";
                SDKManager.GetInstance().AdShowRequest_Unity(5, 10847);
            }
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了跳过界面的免费跳过按钮");
            if (SDKManager.GetInstance().FreeSkipTimes == 2)
            {
                ToastMgr.Instance.Show("今天跳过关卡次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "2";
                SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
            }
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了跳过界面的免费跳过按钮");
            if (SDKManager.GetInstance().FreeSkipTimes == 2)
            {
                ToastMgr.Instance.Show("今天跳过关卡次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "2";
                SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
            }
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了跳过界面的免费跳过按钮");
            if (SDKManager.GetInstance().FreeSkipTimes == 2)
            {
                ToastMgr.Instance.Show("今天跳过关卡次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "2";
                SDKManager.GetInstance().ShowV3RewardVideoAD();
            }
        }
        else
        {
            Debug.Log("其他渠道免费获取");
            pVic();
        }
    }
    

    /// <summary>
    /// Opens the skip page after an optional channel ad, filling in the current skip price first.
    /// </summary>
    public void OnPenSkipPanel()
    {
        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了游戏界面和失败界面的跳过关卡按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了游戏界面和失败界面的跳过关卡按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10588);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了游戏界面和失败界面的跳过关卡按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了游戏界面和失败界面的跳过关卡按钮");
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了游戏界面和失败界面的跳过关卡按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }

        skipPriceText.text = "消耗金币: " + GameConfig.SkipPrice;
        UIManager.Instance.ShowPage("SkipPage");
    }

    /// <summary>
    /// Closes the skip page by returning to the previous page after an optional channel ad.
    /// </summary>
    public void OnCloseSkipPanel()
    {
        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了跳过关卡界面的关闭按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了跳过关卡界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10838);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了跳过关卡界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了跳过关卡界面的关闭按钮");
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了跳过关卡界面的关闭按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        UIManager.Instance.ShowPreviousPage();
    }

    /// <summary>
    /// Returns early while a scene is already loading so repeated taps do not start a second load.
    /// </summary>
    public void btnReplay()
    {
        if (SceneMgr.isLoading)
            return;

        AudioManager.Instance.Shot("Click");
        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了暂停界面和失败界面的重新开始按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了暂停界面和失败界面的重新开始按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10588);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了暂停界面和失败界面的重新开始按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了暂停界面和失败界面的重新开始按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了暂停界面和失败界面的重新开始按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        // Loads the Home scene opening ReadyPage, and timeScale is reset from the pause or revive
        // value.
        SceneMgr.LoadSceneWithLoading("Home", "ReadyPage");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Entry to the victory result, from victory, the paid skip and the unmatched-channel free
    /// skip; it requests any channel ad, then defers the page by OnDelayVictory.
    /// </summary>
    public void pVic()
    {
        if (SDKManager.GetInstance().channel == "MI"){
            if (GameConfig.CurrentLevel == 1) {
                Debug.Log("当前关卡：" + GameConfig.CurrentLevel);
            } else {
                Debug.Log("结算胜利界面显示");
            }
        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("结算胜利界面显示");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10588);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("结算胜利界面显示");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10840);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("结算胜利界面显示");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        } else if (SDKManager.GetInstance().channel == "HUAWEI") {
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("结算胜利界面显示");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        StartCoroutine(OnDelayVictory());
    }

    /// <summary>
    /// Shows the victory page after one real-time second, pays the star reward, freezes time, saves
    /// the rating, and updates win counters.
    /// </summary>
    IEnumerator OnDelayVictory()
    {
        // WaitForSecondsRealtime keeps counting when Time.timeScale is 0, which the pause and
        // revive pages set.
        yield return new WaitForSecondsRealtime(1f);
        UIManager.Instance.ShowPage("VicPage");
        // The extra-reward button is hidden only for the "OTHER" channel.
        if (SDKManager.GetInstance().channel == "OTHER")
        {
            rewardButtonVic.SetActive(false);
        }
        else
        {
            rewardButtonVic.SetActive(true);
        }
        var replayReward = levelInfoData.coinStarRewardReplay;


        firstwin = false;
        // Example: star 2 and coinStarRewardReplay 10 shows "2 星过关奖励 : +2x10" and adds 20 gold
        // below; star 0 adds nothing.
        bonusStarText.text = $"{star} 星过关奖励 : +{star}x{replayReward}";

        GameConfig.Gold += star * replayReward;
        coinRewardText.text = $"额外获得 {levelInfoData.coinBonus} 奖励";
        Time.timeScale = 0;
        AddStar();
        PlayerPrefs.SetInt("WinCount", PlayerPrefs.GetInt("WinCount", 0) + 1);
        // Matches when the game is unrated and the win count is a multiple of 5, such as the 5th
        // or 10th win.
        if (PlayerPrefs.GetInt("Rated", 0) == 0 && PlayerPrefs.GetInt("WinCount", 0) % 5 == 0)
        {
            Debug.Log("想要展示评价功能GameManager");
        }

        this.PostEvent(EventID.UpdateCoin);
        // A tutorial value of 1, or a missing key, is moved to 2 after the first victory.
        if (PlayerPrefs.GetInt("tutorial", 1) == 1)
        {
            PlayerPrefs.SetInt("tutorial", 2);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Bonus coins: matched channels set videoState "8" and request a reward video; unmatched
    /// channels grant the bonus immediately via OnGetDoubleReward.
    /// </summary>
    public void DoubleReward()
    {
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了结算额外奖励金币按钮");
            SDKManager.GetInstance().videoState = "8";
            SDKManager.GetInstance().ShowMIRewardVideoAD();
        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了结算额外奖励金币按钮");
            SDKManager.GetInstance().videoState = "8";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10845);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了结算额外奖励金币按钮");
            SDKManager.GetInstance().videoState = "8";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了结算额外奖励金币按钮");
            SDKManager.GetInstance().videoState = "8";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了结算额外奖励金币按钮");
            SDKManager.GetInstance().videoState = "8";
            SDKManager.GetInstance().ShowV3RewardVideoAD();
        } else {
            Debug.Log("其他渠道免费获取");
            OnGetDoubleReward();
        }
    }

    /// <summary>
    /// Adds the level's coinBonus once per call, with a toast and a coin refresh; nothing here
    /// stops repeated calls.
    /// </summary>
    public void OnGetDoubleReward()
    {
        GameConfig.Gold += levelInfoData.coinBonus;
        ToastMgr.Instance.Show($"你获得了 {levelInfoData.coinBonus} 金币");
        this.PostEvent(EventID.UpdateCoin);
    }


    /// <summary>
    /// Restores timeScale before the full ad so the Home scene is loaded, in the ad callback, with
    /// normal time.
    /// </summary>
    public void btnHome()
    {
        if (SceneMgr.isLoading)
            return;

        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了暂停界面和游戏失败界面的返回主菜单按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了暂停界面和游戏失败界面的返回主菜单按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10588);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了暂停界面和游戏失败界面的返回主菜单按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了暂停界面和游戏失败界面的返回主菜单按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(7, 11045);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了暂停界面和游戏失败界面的返回主菜单按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        AudioManager.Instance.Shot("Click");
        Time.timeScale = 1;
        API.Instance.ShowFull(success =>
        {
            SceneMgr.LoadScene("Home", "HomePage");
        });
    }

    /// <summary>
    /// Consumes stamina before advancing; on success it updates the shared level and scene in
    /// GameConfig and loads the next scene.
    /// </summary>
    public void btnNext()
    {
        if (SceneMgr.isLoading)
            return;

        if (SDKManager.GetInstance().channel == "MI")
        {
            Debug.Log("点击了游戏胜利界面的下一关继续按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO")
        {
            Debug.Log("点击了游戏胜利界面的下一关继续按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10838); 
        }
        else if (SDKManager.GetInstance().channel == "VIVO")
        {
            Debug.Log("点击了游戏胜利界面的下一关继续按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")
        {
            Debug.Log("点击了游戏胜利界面的下一关继续按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(1, 1);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")
        {
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")
        {
            Debug.Log("点击了游戏胜利界面的下一关继续按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        AudioManager.Instance.Shot("Click");
        Time.timeScale = 1;
        if (livesManager.ConsumeLife(GameConfig.StaminaCost))
        {
            this.PostEvent(EventID.UpdateCoin);
            Debug.Log(GameConfig.CurrentScene);
            // The scene name is taken from CurrentLevel + 1 before the increment; example: level
            // 30 gives "Frozen1", then CurrentLevel 31 and CurrentLevelID 32.
            GameConfig.CurrentScene = GetSceneName(GameConfig.CurrentLevel + 1);
            GameConfig.CurrentLevel++;
            GameConfig.CurrentLevelID = GameConfig.CurrentLevel + 1;
            
            // Checked again right before loading, since the earlier check ran before the ads and
            // life consumption.
            if (SceneMgr.isLoading)
                return;
            SceneMgr.LoadScene(GameConfig.CurrentScene);
        }
        else
        {
            ToastMgr.Instance.Show("你的体力已经用光了");
        }
    }

    /// <summary>
    /// Maps a level number to a scene name in bands of 30, 20 and 20: 1 to 30 give ForestN, 31 to
    /// 50 FrozenN-30, 51 to 70 DesertN-50, and anything above 70 gives Home.
    /// </summary>
    static string GetSceneName(int level)
    {
        return level <= 30 ? "Forest" + level : level <= 50 ? "Frozen" + (level - 30) : level <= 70 ? "Desert" + (level - 50) : "Home";
    }

    /// <summary>
    /// Victory sequence: bumps the win counter, snaps both players to their doors, waits one scaled
    /// second, plays both win animations, then hands off to pVic.
    /// </summary>
    IEnumerator victory()
    {
        AudioManager.Instance.Shot("Win");
        PlayerPrefs.SetInt("win", PlayerPrefs.GetInt("win") + 1);


        // With a step of 3000 units, MoveTowards places each player on its door unless the door is
        // farther than that.
        Pfire.transform.position = Vector3.MoveTowards(Pfire.transform.position,
            OpenDoor.Instance.FireDoor.transform.position, 3000f);
        Pwater.transform.position = Vector3.MoveTowards(Pwater.transform.position,
            openDoorIce.Instance.IceDoor.transform.position, 3000f);

        // This wait uses scaled time, so it only finishes while Time.timeScale is above 0.
        yield return new WaitForSeconds(1f);
        FireController.Instance.sang.SetActive(false);
        IceController.Instance.sang.SetActive(false);

        FireController.Instance.anim.Play("FireVic", -1, 0f);
        IceController.Instance.anim.Play("IceVic", -1, 0f);
        FireController.Instance.anim.SetBool("isVic", true);
        IceController.Instance.anim.SetBool("isVic", true);
        pVic();
    }

    /// <summary>
    /// Result handler for a reward video: on success each dead character is revived; on failure the
    /// GameOverPage opens.
    /// </summary>
    void CallBackRewardVideo(bool success)
    {
        if (success)
        {
            if (FireController.Instance.Die)
            {
                Pfire.GetComponent<FireController>().hoisinh();
            }


            if (IceController.Instance.Die)
            {
                Pwater.GetComponent<IceController>().hoisinh();
            }


            Debug.Log(" da xem het");

            return;
        }

        UIManager.Instance.ShowPage("GameOverPage");
    }

    /// <summary>
    /// Shows one icon per earned star, then saves the rating under the current scene name and marks
    /// the current level as unlocked.
    /// </summary>
    public void AddStar()
    {
        Debug.Log("Add Star");

        starsObj[0].SetActive(star > 0);
        starsObj[1].SetActive(star > 1);
        starsObj[2].SetActive(star > 2);
        GameConfig.SetStarLevel(GameConfig.CurrentScene, star);
        GameConfig.SetLevelUnLock(GameConfig.CurrentLevel);
    }

    /// <summary>
    /// Shows the key icon for the character that picked up a key; Awake hides both at level start.
    /// </summary>
    public void FindKey(bool isFire)
    {
        if (isFire)
        {
            keyFire.SetActive(true);
        }
        else
        {
            keyIce.SetActive(true);
        }
    }

    /// <summary>
    /// Recomputes the fraction collected and sets the rating at thirds. Example with 4 stars: 1/4
    /// keeps the old value, 2/4 gives 1, 3/4 gives 2, and 4/4 gives 3.
    /// </summary>
    public void FindStar()
    {
        starCollect++;
        // The int count is promoted to float, so with starCount 0 this yields infinity instead of
        // throwing, no branch matches, and star is unchanged.
        starPercent = (float) starCollect / starCount;
        starSlider.value = starPercent;
        if (0.3333 <= starPercent && starPercent < 0.6666)
        {
            star = 1;
        }
        else if (0.6666 <= starPercent && starPercent < 1f)
        {
            star = 2;
        }
        else if (starPercent == 1f)
        {
            star = 3;
        }
    }


    /// <summary>
    /// Each collectable star calls this once to grow the total that FindStar divides by.
    /// </summary>
    public void InitStar()
    {
        starCount++;
    }

    #region 世界坐标获取

    /// <summary>
    /// World positions of the coin and key anchors, for effects that need a screen target.
    /// </summary>
    public Vector3 GetWordPositionGold()
    {
        return coinTrans.position;
    }

    public Vector3 GetWordPositionKeyF()
    {
        return keyFTrans.position;
    }

    public Vector3 GetWordPositionKeyI()
    {
        return keyITrans.position;
    }

    #endregion
}
