/*
 * Handles the home screen buttons and a seven-slot daily check-in. The check-in state lives in
 * PlayerPrefs, with "currentDay" as the index of the next slot and "dayGetAwardTimesDay" as the
 * last claim date in the invariant culture. ShowDayAward reads both to mark each slot claimed,
 * claimable or locked, and GetAward and GetDoubleAward pay gold, advance currentDay and stamp the
 * date. Many handlers first pick an ad request by SDKManager channel, then switch pages through
 * UIManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using GameTool;

public class buttonStartGame : SingletonMonoBehaviour<buttonStartGame> {

    [SerializeField]
    private int versionCode;

    [SerializeField]
    private Text starTextForest,starTextDesert,starTextFrozen;

    public GameObject dayAwardPanel; //签到界面

    public GameObject[] dayAwardButtons;//7日签到按钮（奖金未领取状态）

    public GameObject[] dayGetAwardButtons;//7日签到按钮（奖金已领取状态）

    public GameObject doubleAwardButton;//双倍奖励按钮

    [HideInInspector]
    public int currentDoubleIndex;

    public string isFirstGame = "FirstGame";//是否是第一次进入游戏的key

    [HideInInspector]
    public DateTime today;//今天

    [HideInInspector]
    public DateTime dayGetAwardTimesDay;//最后一次获取每日奖励的日期

    public GameObject btnRemoveAds;//移除广告按钮

    public GameObject snow;//下雪特效

    void Start () {
        // The flag is read under the isFirstGame key but written under the literal "FirstGame", so
        // the two agree only while the field keeps its default value.
        if (PlayerPrefs.GetInt(isFirstGame,0) == 0) {
            // The coroutine opens the check-in panel one second later instead of during Start.
            StartCoroutine(ShowFirstGameUI());
            PlayerPrefs.SetInt("FirstGame",1);
        }
        // today is taken again each time the check-in panel opens, and claims stamp that value.
        today = DateTime.Now;

        // A missing key yields DateTime.MinValue, which never matches today, so a new player can
        // claim. The string is written and read in the invariant culture, so a change of device
        // language or region doesn't break it.
        dayGetAwardTimesDay = DateTime.Parse(PlayerPrefs.GetString("dayGetAwardTimesDay",DateTime.MinValue.ToString(CultureInfo.InvariantCulture)),CultureInfo.InvariantCulture);
        // Copies the saved unlock progress into the map controller's top passed level.
        Mkey.MapController.topPassedLevel=GameConfig.GetlevelUnlock();

        // The snow effect follows a flag in the API instance's info.
        if (API.Instance.ApiInfor.snowFall) {
            snow.SetActive(true);
        } else {
            snow.SetActive(false);
        }

        if (!API.IsRemoveAds) {
            btnRemoveAds.SetActive(false);
        } else {
            btnRemoveAds.SetActive(false);
        }

        // The time scale is set back to 1 so this scene runs at normal speed whatever an earlier
        // screen set.
        Time.timeScale = 1;
    }

    /// <summary>
    /// 新手玩家显示签到界面
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowFirstGameUI () {
        yield return new WaitForSeconds(1.0f);
        ShowDayAward();
    }

    /// <summary>
    /// 时间奖励
    /// </summary>
    public void OnPressTimeRewardBtn () {
        UIManager.Instance.ShowPage("TimeRewardPage");
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void btnPlay () {
        #region 播放交互音效
        AudioManager.Instance.Shot("Click");
        #endregion
    }

    /// <summary>
    /// 不用了谢谢按钮
    /// </summary>
    public void noThank () {
        AudioManager.Instance.Shot("Click");
    }

    /// <summary>
    /// 关闭选择关卡界面（游戏界面）
    /// </summary>
    public void OnCloseSelectLevel () {
        UIManager.Instance.ShowPage("HomePage");
    }
    /// <summary>
    ///退出商店按钮。
    /// </summary>
    public void btnBack () {
        AudioManager.Instance.Shot("Click");
    }
    /// <summary>
    /// 返回主页面
    /// </summary>
    public void OnBackToHome () {

        #region 在此编辑2204开启的逻辑，请勿调整位置

        // MI and TAPTAP only log, HUAWEI does nothing, and OPPO, VIVO and TOUTIAO each request an
        // ad with their own pair of arguments. An unlisted channel skips all of this, and the home
        // page opens in every case.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了设置界面的关闭按钮");

        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了设置界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10783);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了设置界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了设置界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        } else if (SDKManager.GetInstance().channel == "HUAWEI") {
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了设置界面的关闭按钮");
        }
        #endregion

        UIManager.Instance.ShowPage("HomePage");
    }

    /// <summary>
    /// 点击商店按钮
    /// </summary>
    public void Shop () {
        AudioManager.Instance.Shot("Click");

        #region 在此编辑2204开启的逻辑，请勿调整位置

        // This uses the same channel dispatch and ad arguments as the other close and open
        // handlers, then opens the shop page.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了主界面的商店按钮");
        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了主界面的商店按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10783);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了主界面的商店按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了主界面的商店按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        } else if (SDKManager.GetInstance().channel == "HUAWEI") {
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了主界面的商店按钮");
        }

        #endregion

        UIManager.Instance.ShowPage("ShopPage");
    }

    /// <summary>
    /// 签到按钮
    /// </summary>
    public void ShowDayAward () {
        #region 在此编辑2204开启的逻辑，请勿调整位置

        // This is the same channel dispatch as the other handlers, and it runs before the slot
        // states are built, including on the first-launch open.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了主界面的签到按钮");
        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了主界面的签到按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10783);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了主界面的签到按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了主界面的签到按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        } else if (SDKManager.GetInstance().channel == "HUAWEI") {
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了主界面的签到按钮");
        }
        #endregion
        

        // currentDay becomes 6 after slot 5 is claimed, and the branch below treats 6 as a
        // finished cycle.
        int currentDay = PlayerPrefs.GetInt("currentDay",0);//玩家进入签到界面时记录第几天
        // today and the stamp are read afresh on each open, so a panel opened after midnight
        // compares against the new date.
        today = DateTime.Now;
        dayGetAwardTimesDay = DateTime.Parse(PlayerPrefs.GetString("dayGetAwardTimesDay",DateTime.MinValue.ToString(CultureInfo.InvariantCulture)),CultureInfo.InvariantCulture);
        if (IsOneDay(dayGetAwardTimesDay,today)) {
            doubleAwardButton.SetActive(false);

        } else {
            doubleAwardButton.SetActive(false);
        }

        // For example, if slot 5 was claimed yesterday, slot 0 becomes claimable, every other slot
        // is locked and currentDoubleIndex is 0. If it was claimed today, every slot shows as
        // claimed.
        if (currentDay == 6) { //玩家领完阶段奖励重新领取
            if (!IsOneDay(dayGetAwardTimesDay, today)) {
                currentDoubleIndex = 0;
                // Children 0 and 1 of a slot each carry an Image and a Button: white and enabled
                // marks a slot as claimable, gray and disabled marks it as locked.
                dayAwardButtons[0].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                dayAwardButtons[0].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                dayAwardButtons[0].transform.GetChild(0).GetComponent<Button>().enabled = true;
                dayAwardButtons[0].transform.GetChild(1).GetComponent<Button>().enabled = true;
                dayAwardButtons[0].SetActive(true);
                dayGetAwardButtons[0].SetActive(false);
                for (int i = 1; i < dayAwardButtons.Length; i++) {
                    dayAwardButtons[i].SetActive(true);
                    dayGetAwardButtons[i].SetActive(false);
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = false;
                }
            } else {
                for (int i = 0; i < dayAwardButtons.Length; i++) {
                    dayAwardButtons[i].SetActive(false);
                    dayGetAwardButtons[i].SetActive(true);
                }
            }
        } else {
            // Slots before currentDay show as claimed, the slot at currentDay is claimable unless
            // a claim was already stamped today, and later slots are locked.
            for (int i = 0; i < dayAwardButtons.Length; i++) {
                if (i == currentDay) {
                    dayGetAwardTimesDay = DateTime.Parse(PlayerPrefs.GetString("dayGetAwardTimesDay",DateTime.MinValue.ToString(CultureInfo.InvariantCulture)),CultureInfo.InvariantCulture);
                    // With currentDay 2 and a claim stamped yesterday, slot 2 becomes claimable
                    // and currentDoubleIndex is 2; with a claim stamped today, slot 2 stays gray
                    // until the date changes.
                    if (!IsOneDay(dayGetAwardTimesDay,today)) {
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = true;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = true;
                        dayAwardButtons[i].SetActive(true);
                        dayGetAwardButtons[i].SetActive(false);
                        currentDoubleIndex = currentDay;
                    } else {

                        // The previous slot gets the claimed look again, as the i < currentDay
                        // branch already gave it.
                        dayAwardButtons[i - 1].SetActive(false);
                        dayGetAwardButtons[i - 1].SetActive(true);
                        dayAwardButtons[i].SetActive(true);
                        dayGetAwardButtons[i].SetActive(false);
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = false;
                    }
                } else if (i < currentDay) {
                    dayAwardButtons[i].SetActive(false);
                    dayGetAwardButtons[i].SetActive(true);
                } else {
                    dayAwardButtons[i].SetActive(true);
                    dayGetAwardButtons[i].SetActive(false);
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = false;
                }
            }
        }
        // The panel is shown only after every slot state has been set.
        dayAwardPanel.SetActive(true);
    }

    /// <summary>
    /// 关闭签到界面
    /// </summary>
    public void HideDayAward () {
        AudioManager.Instance.Shot("Click");
        #region 在此编辑2204开启的逻辑，请勿调整位置

        // The same channel dispatch runs before the check-in panel is hidden.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了签到界面的关闭按钮");

        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了签到界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10783);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了签到界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了签到界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        } else if (SDKManager.GetInstance().channel == "HUAWEI") {
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了签到界面的关闭按钮");
        }
        #endregion
        dayAwardPanel.SetActive(false);
    }

    /// <summary>
    /// 评价游戏
    /// </summary>
    public void Rate () {
        Debug.Log("想要展示评价功能startGame");
    }


    /// <summary>
    /// 更多游戏，暂时无法点击
    /// </summary>
    public void OnMoreGameButton () {
        #region 在此编辑2204开启的逻辑，请勿调整位置

        // OPPO only requests an ad and returns, and every other channel shows the coming-soon
        // toast instead.
        if (SDKManager.GetInstance().channel == "OPPO") {
            SDKManager.GetInstance().AdShowRequest_Unity(9, 1);
            return;
        }
        #endregion

        ToastMgr.Instance.Show("敬请期待");
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    public void OnPressSettingButton () {
        #region 在此编辑2204开启的逻辑，请勿调整位置
        // The settings button uses other arguments than the rest for OPPO and TOUTIAO, and TAPTAP
        // shows an interstitial through ShowV3InterAD.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了关卡界面的设置按钮");

        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了关卡界面的设置按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10838);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了关卡界面的设置按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了关卡界面的设置按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(7, 11045);
        } else if (SDKManager.GetInstance().channel == "HUAWEI") {
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了关卡界面的设置按钮");
            SDKManager.GetInstance().ShowV3InterAD();
        }
        #endregion
        UIManager.Instance.ShowPage("SettingPage");
    }

    /// <summary>
    /// 关闭弹出框
    /// </summary>
    public void OnClosePopup () {
        // UIManager returns to whichever page was shown before this popup.
        UIManager.Instance.ShowPreviousPage();
    }


    /// <summary>
    /// 关闭选关界面
    /// </summary>
    public void OnCloseReadyPanel () {
        UIManager.Instance.ShowPreviousPage();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void quitGame () {
        AudioManager.Instance.Shot("Click");
        Application.Quit();
    }
    /// <summary>
    /// 判断是否要退出游戏的提示框按x的事件
    /// </summary>
    public void Xquitgame () {
        AudioManager.Instance.Shot("Click");
        UIManager.Instance.ShowPreviousPage();
    }


    /// <summary>
    /// 按渠道退出游戏
    /// </summary>
    public void ExitGame () {
        #region 小米退出游戏
        // MI quits here, and because MI is neither OPPO nor VIVO the else below calls
        // Application.Quit as well.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("游戏退出");
            Application.Quit();
        }
        #endregion

        #region oppo退出游戏
        // OPPO and VIVO exit through the SDK's Quit_Unity, and every other channel calls
        // Application.Quit.
        if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("oppo或者vivo游戏退出");
            SDKManager.GetInstance().Quit_Unity();
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("oppo或者vivo游戏退出");
            SDKManager.GetInstance().Quit_Unity();
        } else {
            Debug.Log("其他退出");
            Application.Quit();
        }
        #endregion

    }

    /// <summary>
    /// 领取每日奖励按钮
    /// </summary>
    /// <param name="currentDay"></param>
    public void GetAward (int currentDay) {
        // The button passes its slot index. Slots 0 to 5 pay 50 times (index + 1) gold, so slot 3
        // pays 200 and stores currentDay 4. Any other index pays nothing but still advances
        // currentDay and stamps the date.
        Debug.Log("点击签到按钮");
        doubleAwardButton.SetActive(false);
        PlayerPrefs.SetInt("currentDay",currentDay + 1);
        dayAwardButtons[currentDay].SetActive(false);
        dayGetAwardButtons[currentDay].SetActive(true);
        switch (currentDay) {
            case 0:
                // Each case saves the gold change before TextData's UpdateData runs.
                GameConfig.Gold += 50;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();

                break;
            case 1:
                GameConfig.Gold += 100;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 2:
                GameConfig.Gold += 150;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 3:
                GameConfig.Gold += 200;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 4:
                GameConfig.Gold += 250;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 5:
                GameConfig.Gold += 300;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
        }
        // The stamp uses today as the panel last took it, the day the claimed slot was shown for.
        PlayerPrefs.SetString("dayGetAwardTimesDay",today.ToString(CultureInfo.InvariantCulture));
        // This save persists the date stamp together with the new currentDay.
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 点击双倍按钮视频广告
    /// </summary>
    public void OnDoubleAwardVideo () {
        #region 在此编辑2204开启的逻辑，请勿调整位置

        // Each listed channel sets videoState to "7" and then requests a rewarded video.
        // GetDoubleAward is called directly only for channels not listed here, HUAWEI among them.
        if (SDKManager.GetInstance().channel == "MI") {
            Debug.Log("点击了签到双倍奖励按钮");
            SDKManager.GetInstance().videoState = "7";
            SDKManager.GetInstance().ShowMIRewardVideoAD();
        } else if (SDKManager.GetInstance().channel == "OPPO") {
            Debug.Log("点击了签到双倍奖励按钮");
            SDKManager.GetInstance().videoState = "7";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10845);
        } else if (SDKManager.GetInstance().channel == "VIVO") {
            Debug.Log("点击了签到双倍奖励按钮");
            SDKManager.GetInstance().videoState = "7";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
        } else if (SDKManager.GetInstance().channel == "TOUTIAO") {
            Debug.Log("点击了签到双倍奖励按钮");
            SDKManager.GetInstance().videoState = "7";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
        } else if (SDKManager.GetInstance().channel == "TAPTAP") {
            Debug.Log("点击了签到双倍奖励按钮");
            SDKManager.GetInstance().videoState = "7";
            SDKManager.GetInstance().ShowV3RewardVideoAD();
        } else {
            GetDoubleAward();
        }
        #endregion
    }

    /// <summary>
    /// 双倍奖励
    /// </summary>
    public void GetDoubleAward () {
        // The slot comes from currentDoubleIndex, which ShowDayAward set, rather than from an
        // argument. It pays twice what GetAward does, so index 2 gives 300 gold and stores
        // currentDay 3, stamped with today from the last time the panel opened.
        doubleAwardButton.SetActive(false);
        PlayerPrefs.SetInt("currentDay",currentDoubleIndex + 1);
        dayAwardButtons[currentDoubleIndex].SetActive(false);
        dayGetAwardButtons[currentDoubleIndex].SetActive(true);
        switch (currentDoubleIndex) {
            case 0:
                GameConfig.Gold += 100;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 1:
                GameConfig.Gold += 200;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 2:
                GameConfig.Gold += 300;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 3:
                GameConfig.Gold += 400;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 4:
                GameConfig.Gold += 500;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 5:
                GameConfig.Gold += 600;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
        }
        PlayerPrefs.SetString("dayGetAwardTimesDay",today.ToString(CultureInfo.InvariantCulture)); //记录最后一次领取的时间
        PlayerPrefs.Save();

    }

    /// <summary>
    /// 判断两个日期是否为同一天
    /// </summary>
    /// <param name="time1"></param>
    /// <param name="time2"></param>
    /// <returns></returns>
    public bool IsOneDay (DateTime time1,DateTime time2) {
        // Only the calendar fields are compared and the time of day is ignored, so
        // DateTime.MinValue never matches a real date.
        return (time1.Year == time2.Year) && (time1.Month == time2.Month) && (time1.Day == time2.Day);
    }


    public void TestSplash () {
        // Sends a fixed ad request on every channel, with no channel check.
        SDKManager.GetInstance().AdShowRequest_Unity(8, 1111);
    }
}
