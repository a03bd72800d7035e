/*
 * Runs a seven-slot daily sign-in panel whose progress is kept in PlayerPrefs: "currentDay" holds
 * the next slot to claim, and "dayGetAwardTimesDay" holds the last claim time as an
 * invariant-culture string. ShowDayAward reads both values and compares the last claim with the
 * local date through IsOneDay. It then marks each slot as claimed, claimable or greyed out, and
 * opens the panel. OnGetAwardBtnClick records a claim: it advances "currentDay", adds gold for
 * slots 0 to 5, and saves the `today` value captured by the most recent Start or ShowDayAward call
 * as the new claim time.
 */
using UnityEngine;
using UnityEngine.UI;using System;
using DG.Tweening;using UnityEngine.Purchasing;
using UnityEngine.Networking;
using System.Globalization;


public class DailyAwardFrame : SingletonMonoBehaviour<DailyAwardFrame>
{
    /// <summary>
    /// Set by ShowReward; nothing in this class invokes it.
    /// </summary>
    public Action<string> rewardDoneCallBack;
    public GameObject dayAwardPanel;
    //正常按钮和签到了的按钮
    public GameObject[] dayAwardButtons;
    /// <summary>
    /// Parallel to dayAwardButtons by index: for each slot exactly one of the pair is active, the
    /// normal button when unclaimed and this one once claimed.
    /// </summary>
    public GameObject[] dayGetAwardButtons;

    //双倍奖励按钮
    public GameObject doubleAwardButton;
    /// <summary>
    /// Slot index made claimable by the last ShowDayAward call: 0 when a new cycle starts,
    /// otherwise currentDay.
    /// </summary>
    [HideInInspector]
    public int currentDoubleIndex;
    //今天
    [HideInInspector]
    public DateTime today;
    //上次签到的时间
    [HideInInspector]
    public DateTime dayGetAwardTimesDay;

    void Start()
    {
        //当天时间
        today = DateTime.Now;
        // With no stored claim, DateTime.MinValue (year 1) is parsed back, so IsOneDay never
        // matches today and the player counts as not yet signed in.
        dayGetAwardTimesDay = DateTime.Parse(PlayerPrefs.GetString("dayGetAwardTimesDay", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }

    //签到弹窗的显示
    public void ShowDayAward()
    {
        // Index of the next slot to claim. OnGetAwardBtnClick stores the clicked index plus one,
        // so after claiming slot 2 this reads 3.
        int currentDay = PlayerPrefs.GetInt("currentDay", 0);

        Debug.Log("应该进行第：" + currentDay + ":天的签到了");
        // Refreshed on every display so a panel opened after midnight compares against the new
        // date and the later claim stores that date.
        today = DateTime.Now;
        //上次签到时间
        dayGetAwardTimesDay = DateTime.Parse(PlayerPrefs.GetString("dayGetAwardTimesDay", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);

        //判断当天是否签到过
        if (!IsOneDay(dayGetAwardTimesDay, today))
        {
            Debug.Log("当天还没有进行签到");
            // The double-reward button is offered only while today's claim is still open.
            doubleAwardButton.SetActive(true);
        }
        else
        {
            Debug.Log("当天进行签到过");
            doubleAwardButton.SetActive(false);
        }

        //当索引为6的时候表示第七天了
        if (currentDay == 6)
        {
            //不是同一天代表今天是第一次进行签到所以让界面从第一天开始签到   当天是第一次进行签到
            if (!IsOneDay(dayGetAwardTimesDay, today))
            {
                Debug.Log("当天没有签到过索引还是6,证明这是新的签到开始了");
                //索引应该从0开始
                currentDoubleIndex = 0;
                //先把第一天的按钮以及文字恢复正常
                dayAwardButtons[0].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                dayAwardButtons[0].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                dayAwardButtons[0].transform.GetChild(0).GetComponent<Button>().enabled = true;
                dayAwardButtons[0].transform.GetChild(1).GetComponent<Button>().enabled = true;
                dayAwardButtons[0].SetActive(true);
                dayGetAwardButtons[0].SetActive(false);
                //剩下的全部都是灰色不能进行点击
                for (int i = 1; i < dayAwardButtons.Length; i++)
                {
                    dayAwardButtons[i].SetActive(true);
                    dayGetAwardButtons[i].SetActive(false);
                    //把文字和按钮都变成灰色
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = false;
                }
            }
            else//是同一天代表当前是第七天,并且已经签到了奖励,那么直接让全部箱子都是已签到的状态
            {
                Debug.Log("索引6的时候 证明当天是第六天 并且签到过,所以全部设置为 已签到");
                // Slot 6 was already claimed today, so every slot shows as claimed.
                for (int k = 0; k < dayAwardButtons.Length; k++)
                {
                    dayAwardButtons[k].SetActive(false);
                    dayGetAwardButtons[k].SetActive(true);
                }
            }
        }
        else//是同一天代表已经签到  不同一天代表TA第几天登录的正常显示
        {
            Debug.Log("前五天签到的逻辑处理");
            //先查询5天之内上次签到是否是同一天,如果不是那么正常显示当天奖励为可点击并且 成功之后索引需要自增,如果是同一天那么把当天已经签到的都另灰色和不可点击,并且索引不变
            for (int i = 0; i < dayAwardButtons.Length; i++)
            {
                // The slot equal to currentDay is either claimable (no claim today) or greyed out
                // (already claimed today). In the second case the previous slot is also shown as
                // claimed.
                if (i == currentDay)
                {
                    //先从字段里面确认上次签到时间判断是不是同一天登录
                    dayGetAwardTimesDay = DateTime.Parse(PlayerPrefs.GetString("dayGetAwardTimesDay", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                    if (!IsOneDay(dayGetAwardTimesDay, today))
                    {
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = true;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = true;
                        dayAwardButtons[i].SetActive(true);
                        dayGetAwardButtons[i].SetActive(false);
                        currentDoubleIndex = currentDay;
                    }
                    else
                    {
                        // Reached when today's claim already advanced currentDay, so the slot just
                        // claimed is i - 1. Example: claiming slot 2 sets currentDay to 3, and a
                        // reopen the same day shows slot 2 claimed and slot 3 greyed out.
                        dayAwardButtons[i - 1].SetActive(false);
                        dayGetAwardButtons[i - 1].SetActive(true);

                        dayAwardButtons[i].SetActive(true);
                        dayGetAwardButtons[i].SetActive(false);
                        //把文字和按钮都变成灰色
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                        dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
                        dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = false;
                    }
                }
                else if (i < currentDay)//如果是曾经已经签到过的索引
                {
                    dayAwardButtons[i].SetActive(false);
                    dayGetAwardButtons[i].SetActive(true);
                }
                else//如果是今天之后的索引
                {
                    dayAwardButtons[i].SetActive(true);
                    dayGetAwardButtons[i].SetActive(false);
                    //把文字和按钮都变成灰色
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                    dayAwardButtons[i].transform.GetChild(0).GetComponent<Button>().enabled = false;
                    dayAwardButtons[i].transform.GetChild(1).GetComponent<Button>().enabled = false;
                }
            }
        }
        // The panel is shown only after every slot's state has been set.
        dayAwardPanel.SetActive(true);
    }

    //每日签到点击索引自增存储本地
    public void OnGetAwardBtnClick(int currentDay)
    {
        Debug.Log("点击签到按钮");
        doubleAwardButton.SetActive(false);
        // Stores the next index first, so the following ShowDayAward treats the clicked slot as
        // the one before it.
        PlayerPrefs.SetInt("currentDay", (currentDay + 1));
        dayAwardButtons[currentDay].SetActive(false);
        dayGetAwardButtons[currentDay].SetActive(true);
        // Gold is 50 times (index + 1): index 0 gives 50 and index 5 gives 300. Any other index,
        // such as 6, adds no gold here.
        switch (currentDay)
        {
            case 0:
                GameConfig.Gold += 50f;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 1:
                GameConfig.Gold += 100f;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 2:
                GameConfig.Gold += 150f;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 3:
                GameConfig.Gold += 200f;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 4:
                GameConfig.Gold += 250f;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
            case 5:
                GameConfig.Gold += 300f;
                PlayerPrefs.Save();
                TextData.GetInstance().UpdateData();
                break;
        }
        // Saves the `today` captured earlier, not the click time. The next ShowDayAward uses this
        // value to decide whether today is already claimed.
        PlayerPrefs.SetString("dayGetAwardTimesDay", today.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void ShowReward(Action<string> doneCallBack)
    {
        Debug.Log("ShowReward");
        // Only stores the callback and replaces any earlier one.
        rewardDoneCallBack = doneCallBack;
    }

    //判断是否是同一天
    public bool IsOneDay(DateTime time1, DateTime time2)
    {
        // Compares calendar date only and ignores time of day, so 23:59 and 00:01 the next day
        // count as different days.
        return (time1.Year == time2.Year) && (time1.Month == time2.Month) && (time1.Day == time2.Day);
    }
}
