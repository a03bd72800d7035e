using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameConfig;

public class HomeTests : GameTest
{
    private static buttonStartGame Home => Find<buttonStartGame>();

    // C claimed, O open, G grey
    private static string Days() => string.Concat(Enumerable.Range(0, 7).Select(i =>
    {
        Transform d = Home.dayAwardButtons[i].transform;
        Transform[] parts = { d.GetChild(0), d.GetChild(1) };
        int on = parts.Count(c => c.GetComponent<Image>().color == Color.white) + parts.Count(c => c.GetComponent<Button>().enabled);
        bool claimed = Home.dayGetAwardButtons[i].activeSelf;
        return claimed == d.gameObject.activeSelf ? '?' : claimed ? 'C' : on == 4 ? 'O' : on == 0 ? 'G' : '?';
    }));

    private static void Yesterday(int day)
    {
        PlayerPrefs.SetString("dayGetAwardTimesDay", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("currentDay", day);
    }

    private static void Show(bool frame)
    {
        if (frame) Find<DailyAwardFrame>().ShowDayAward(); else Home.ShowDayAward();
    }

    private static void Claim(bool frame, int day)
    {
        if (frame) Find<DailyAwardFrame>().OnGetAwardBtnClick(day); else Home.GetAward(day);
    }

    [Fact]
    public void FirstLaunchOpensCheckInAfterOneSecond()
    {
        Environment.SetEnvironmentVariable("SNOWFALL", null);
        PlayerPrefs.SetInt("LevelUnlock", 7);
        Time.timeScale = 0f;
        Load("Home");
        Assert.Equal(7, Mkey.MapController.topPassedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Home.snow.activeSelf);
        Frames(9);
        Assert.False(Home.dayAwardPanel.activeSelf);
        Frames(2);
        Assert.True(Home.dayAwardPanel.activeSelf);
        Environment.SetEnvironmentVariable("SNOWFALL", "1");
        Load("Home");
        Environment.SetEnvironmentVariable("SNOWFALL", null);
        Frames(20);
        Assert.False(Home.dayAwardPanel.activeSelf);
        Assert.True(Home.snow.activeSelf);
    }

    [Fact]
    public void CheckInPaysMarksAndCloses()
    {
        Load("Home");
        Home.ShowDayAward();
        Assert.True(Home.dayAwardPanel.activeSelf);
        Assert.Equal("OGGGGGG", Days());
        Home.GetAward(0);
        Assert.Equal(50f, Gold);
        Assert.Equal("CGGGGGG", Days());
        Assert.Equal(Home.today.ToString(CultureInfo.InvariantCulture), PlayerPrefs.GetString("dayGetAwardTimesDay"));
        Yesterday(1);
        Home.ShowDayAward();
        Assert.Equal("COGGGGG", Days());
        Home.OnDoubleAwardVideo();
        Assert.Equal(250f, Gold);
        Assert.Equal("CCGGGGG", Days());
        Home.HideDayAward();
        Assert.False(Home.dayAwardPanel.activeSelf);
        Assert.Equal(1, Count("♪ Click"));
    }

    [Fact]
    public void CheckInFramePaysAndHidesDoubleAfterClaim()
    {
        Load("Home");
        DailyAwardFrame frame = Find<DailyAwardFrame>();
        frame.ShowDayAward();
        Assert.True(frame.doubleAwardButton.activeSelf);
        frame.OnGetAwardBtnClick(0);
        Assert.False(frame.doubleAwardButton.activeSelf);
        Assert.Equal(50f, Gold);
        frame.ShowDayAward();
        Assert.False(frame.doubleAwardButton.activeSelf);
        Action<string> done = s => { };
        frame.ShowReward(done);
        Assert.Same(done, frame.rewardDoneCallBack);
        Assert.True(frame.IsOneDay(new DateTime(2024, 3, 1, 0, 1, 0), new DateTime(2024, 3, 1, 23, 59, 0)));
        Assert.False(frame.IsOneDay(new DateTime(2024, 3, 1, 23, 59, 0), new DateTime(2024, 3, 2, 0, 1, 0)));
    }

    [Fact]
    public void HomeNavigationShowsPages()
    {
        Load("Home");
        Home.Shop();
        Assert.Equal("ShopPage", Page);
        Home.OnPressSettingButton();
        Assert.Equal("SettingPage", Page);
        Home.OnClosePopup();
        Assert.Equal("ShopPage", Page);
        Home.OnPressTimeRewardBtn();
        Assert.Equal("TimeRewardPage", Page);
        Home.OnCloseReadyPanel();
        Assert.Equal("ShopPage", Page);
        Home.OnPressTimeRewardBtn();
        Home.Xquitgame();
        Assert.Equal("ShopPage", Page);
        Home.OnPressSettingButton();
        Home.OnBackToHome();
        Assert.Equal("HomePage", Page);
        Home.Shop();
        Home.OnCloseSelectLevel();
        Assert.Equal("HomePage", Page);
        Assert.Equal(3, Count("♪ Click"));
    }

    [Fact]
    public void MoreGamesToastsComingSoon()
    {
        Load("Home");
        Home.OnMoreGameButton();
        Assert.Equal("敬请期待", Toast);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Load("Home");
        int quits = 0;
        Action quit = () => quits++;
        Application.quitting += quit;
        Home.quitGame();
        Assert.Equal(1, quits);
        Assert.Equal(1, Count("♪ Click"));
        Home.ExitGame();
        Application.quitting -= quit;
        Assert.Equal(2, quits);
        Assert.Equal(1, Count("其他退出"));
    }

    [Fact]
    public void ButtonsOnlySoundOrLog()
    {
        Load("Home");
        Home.btnPlay();
        Home.noThank();
        Home.btnBack();
        Assert.Equal(3, Count("♪ Click"));
        Home.Rate();
        Assert.Contains("想要展示评价功能startGame", Log.ToString());
        Home.TestSplash();
        Assert.Contains("Ad request 8, 1111", Log.ToString());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CheckIn_DaysFollowTheSevenDayCycle(bool frame)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Load("Home");
        Show(frame);
        Assert.Equal("OGGGGGG", Days());
        Claim(frame, 0);
        // The claim date still reads after the device's region changes.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Load("Home");
        Show(frame);
        Assert.Equal("CGGGGGG", Days());
        CultureInfo.CurrentCulture = culture;
        Yesterday(1);
        Show(frame);
        Assert.Equal("COGGGGG", Days());
        Yesterday(5);
        Show(frame);
        Assert.Equal("CCCCCOG", Days());
        Claim(frame, 5);
        Show(frame);
        Assert.Equal("CCCCCCC", Days());
        Yesterday(6);
        Show(frame);
        Assert.Equal("OGGGGGG", Days());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CheckIn_DayPaysFiftyTimesDayPlusOne(bool frame)
    {
        Load("Home");
        float gold = 0f;
        for (int day = 0; day < 6; day++)
        {
            Claim(frame, day);
            gold += 50 * (day + 1);
            Assert.Equal(gold, Gold);
            Assert.Equal(day + 1, PlayerPrefs.GetInt("currentDay"));
        }
    }

    [Fact]
    public void CheckIn_DoublePaysTwiceForTodaysDay()
    {
        Load("Home");
        float gold = 0f;
        for (int day = 0; day < 6; day++)
        {
            Yesterday(day);
            Home.ShowDayAward();
            Home.GetDoubleAward();
            gold += 100 * (day + 1);
            Assert.Equal(gold, Gold);
            Assert.Equal(day + 1, PlayerPrefs.GetInt("currentDay"));
            Assert.Equal('C', Days()[day]);
        }
        Yesterday(6);
        Home.ShowDayAward();
        Home.GetDoubleAward();
        Assert.Equal(gold + 100, Gold);
    }

    [Theory]
    [InlineData("OPPO", 7)]
    [InlineData("VIVO", 7)]
    [InlineData("TOUTIAO", 7)]
    [InlineData("TAPTAP", 1)]
    [InlineData("MI", 0)]
    public void AdChannels_RequestAnAdOnPageButtons(string channel, int ads)
    {
        Load("Home");
        SDKManager.GetInstance().channel = channel;
        Home.ShowDayAward();
        Home.HideDayAward();
        Home.Shop();
        Home.OnPressSettingButton();
        Home.OnBackToHome();
        ShopInGame.Instance.OnPressOpenRefill();
        ShopInGame.Instance.OnPressBack();
        Assert.Equal("HomePage", Page);
        Assert.Equal(ads, Count("no ad shown"));
    }

    [Fact]
    public void AdChannels_MoreGamesAndExitGoThroughTheSdk()
    {
        Load("Home");
        int quits = 0;
        Action quit = () => quits++;
        Application.quitting += quit;
        SDKManager.GetInstance().channel = "OPPO";
        Home.OnMoreGameButton();
        Assert.Null(Toast);
        Assert.Contains("Ad request 9, 1 on OPPO", Log.ToString());
        Home.ExitGame();
        SDKManager.GetInstance().channel = "VIVO";
        Home.ExitGame();
        Application.quitting -= quit;
        Assert.Equal(2, quits);
        Assert.Equal(2, Count("oppo或者vivo游戏退出"));
    }
}
