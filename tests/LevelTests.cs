using Com.LuisPedroFonseca.ProCamera2D;
using ExaGames.Common.TimeBasedLifeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads a scene and drives GameManager through its public button methods, then checks
/// the page, time scale, gold and PlayerPrefs.
/// </summary>
public class LevelTests : GameTest
{
    private static GameManager Gm => GameManager.Instance;

    private static SDKManager Sdk => SDKManager.GetInstance();

    /// <summary>
    /// The first camera target shows which character is being controlled.
    /// </summary>
    private static Transform Target => Find<ProCamera2D>().CameraTargets[0].TargetTransform;

    private static string Scene => SceneManager.GetActiveScene().name;

    private static string Label(string name) => Obj(name).GetComponent<Text>().text;

    private static Animator Anim(string name) => Obj(name).GetComponent<Animator>();

    private static Vector3 Pos(string name) => Obj(name).transform.position;

    private static touchButton Swap => Obj("SwapButton").GetComponent<touchButton>();

    /// <summary>
    /// Registers every star before collecting any. Stars(3, 1) gives 1 found of 3.
    /// </summary>
    private static void Stars(int count, int found)
    {
        for (int i = 0; i < count; i++)
        {
            Gm.InitStar();
        }
        for (int i = 0; i < found; i++)
        {
            Gm.FindStar();
        }
    }

    [Fact]
    public void StartFollowsFireHidesKeysShowsLevel()
    {
        // The level label reads GameConfig.CurrentLevel, so it is set before Load.
        GameConfig.CurrentLevel = 7;
        Load("Forest7");
        Assert.Same(Obj("Fire").transform, Target);
        Assert.Null(Obj("KeyFire"));
        Assert.Null(Obj("KeyIce"));
        Assert.Equal("关卡 7", Label("LevelText"));
        // The -1 default tells an unset key apart from the 0 written on load.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerDies", -1));
        Assert.True(PlayerPrefs.HasKey("saveInviRate") && PlayerPrefs.HasKey("SaleAds") && PlayerPrefs.HasKey("inviPopAds"));
        Touch("Fire", "Spider");
        Assert.Equal("消耗金币: 50", Label("ReviveCostText"));
    }

    [Fact]
    public void HoldingSwapControlsIce()
    {
        Load("Forest1");
        Swap.OnPointerDown(null);
        // A few frames pass before the hold takes effect.
        Frames(3);
        Assert.Same(Obj("Ice").transform, Target);
        Assert.Equal(Pos("Ice"), Pos("EffectStar(Clone)"));
        Assert.False(FireController.Instance.arrow.activeSelf);
        Assert.True(IceController.Instance.arrow.activeSelf);
    }

    [Fact]
    public void BothAtTheirDoorsWinsOnVicPage()
    {
        Load("Forest1");
        Stars(3, 3);
        Touch("Fire", "FireDoor");
        Frames(1);
        // One character alone at its door starts no door animation; both are needed.
        Assert.Null(Anim("FireDoor").currentState);
        Touch("Ice", "IceDoor");
        // 25 frames cover the door animation and the win sequence.
        Frames(25);
        Assert.Equal("Open", Anim("FireDoor").currentState);
        Assert.Equal("Open", Anim("IceDoor").currentState);
        Assert.Equal(Pos("FireDoor"), Pos("Fire"));
        Assert.Equal(Pos("IceDoor"), Pos("Ice"));
        Assert.Equal("FireVic", Anim("Fire").currentState);
        Assert.Equal("IceVic", Anim("Ice").currentState);
        Assert.True(Anim("Fire").GetBool("isVic") && Anim("Ice").GetBool("isVic"));
        Assert.False(FireController.Instance.sang.activeSelf || IceController.Instance.sang.activeSelf);
        Assert.Contains("♪ Win", Log.ToString());
        Assert.Equal("VicPage", Page);
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Obj("RewardButton"));
        Assert.Equal("3 星过关奖励 : +3x10", Label("BonusStarText"));
        Assert.Equal("额外获得 50 奖励", Label("CoinRewardText"));
        // Only the star bonus is credited, 3 × 10 = 30. The 50 in CoinRewardText is not added
        // here.
        Assert.Equal(30f, GameConfig.Gold);
        Assert.NotNull(Obj("Star3"));
        Assert.Equal(3, PlayerPrefs.GetInt("Star_Forest1"));
        Assert.Equal(1, GameConfig.GetlevelUnlock());
        Assert.Equal(1, PlayerPrefs.GetInt("WinCount"));
    }

    [Fact]
    public void DeathThenReviveForGoldOrVideoOrGiveUp()
    {
        Load("Forest1");
        Touch("Fire", "Spider");
        Assert.Equal("RevivePage", Page);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("消耗金币: 50", Label("ReviveCostText"));
        // A balance equal to the 50 revive cost is enough and leaves 0. The 49 case is refused
        // below.
        GameConfig.Gold = 50;
        Gm.yesHoiSinh();
        Assert.Equal(0f, GameConfig.Gold);
        Assert.Equal("0", Label("Gold"));
        Assert.Equal("GamePlay", Page);
        Assert.Equal(1f, Time.timeScale);
        Touch("Ice", "Spider");
        // With the default channel, the video revive returns to play without spending gold.
        Gm.ReviveButtonOnClick();
        Assert.Equal("GamePlay", Page);
        Assert.Equal(1f, Time.timeScale);
        Touch("Fire", "Spider");
        Gm.noHoiSinh();
        Assert.Equal("GameOverPage", Page);
        // Each spider touch counts as a death, revived or not, so three touches give 3.
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerDies"));
    }

    [Fact]
    public void PauseStopsTimeResumeReturns()
    {
        Load("Forest1");
        Gm.btnPause();
        Assert.Equal("PausePage", Page);
        Assert.Equal(0f, Time.timeScale);
        Gm.btnResume();
        Assert.Equal("GamePlay", Page);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SkipPanelPaysPriceAndWins()
    {
        Load("Forest1");
        Gm.OnPenSkipPanel();
        Assert.Equal("SkipPage", Page);
        Assert.Equal("消耗金币: 200", Label("SkipPriceText"));
        // Setting the channel before closing makes the close log an ad request.
        Sdk.channel = "OPPO";
        Gm.OnCloseSkipPanel();
        Assert.Equal("GamePlay", Page);
        Assert.Contains("Ad request 3, 10838 on OPPO: no ad network, no ad shown", Log.ToString());
        Gm.OnPenSkipPanel();
        GameConfig.Gold = 200;
        Gm.btnSkipLevel();
        Assert.Equal(0f, GameConfig.Gold);
        // The skip win shows up 11 frames later.
        Frames(11);
        Assert.Equal("VicPage", Page);
    }

    [Fact]
    public void NextReplayAndHomeLeaveTheLevel()
    {
        Load("Forest1");
        Gm.btnNext();
        // The scene switch takes effect on the next frame.
        Assert.Equal("Forest1", Scene);
        Frames(1);
        Assert.Equal("Forest2", Scene);
        Assert.Equal("关卡 2", Label("LevelText"));
        // Next spends one life, leaving 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Lives"));
        // Replay goes to Home on the ReadyPage rather than reloading the level.
        Gm.btnReplay();
        Frames(1);
        Assert.Equal("Home", Scene);
        Assert.Equal("ReadyPage", Page);
        Load("Forest1");
        Gm.btnHome();
        Frames(1);
        Assert.Equal("Home", Scene);
        Assert.Equal("HomePage", Page);
    }

    [Fact]
    public void DoubleRewardGoldFreeAndRating()
    {
        Load("Forest1");
        Gm.DoubleReward();
        Assert.Equal(50f, GameConfig.Gold);
        Assert.Equal("你获得了 50 金币", Toast);
        Gm.OnPressGoldFree();
        Assert.Equal("TimeRewardPage", Page);
        Gm.btnYesRate();
        Assert.Equal("GamePlay", Page);
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        Assert.Contains("Rating page would open", Log.ToString());
        Gm.OnPressGoldFree();
        Gm.btnLaterRate();
        Assert.Equal("GamePlay", Page);
        Assert.Equal(0, PlayerPrefs.GetInt("Rated", 1));
    }

    [Fact]
    public void StarsFillSliderKeysShowAnchorsPlace()
    {
        Load("Forest1");
        Stars(3, 1);
        // 1 of 3 stars fills a third of the slider, compared to 4 decimals.
        Assert.Equal(1f / 3f, Obj("StarSlider").GetComponent<Slider>().value, 4);
        Gm.FindKey(true);
        Assert.NotNull(Obj("KeyFire"));
        Assert.Null(Obj("KeyIce"));
        Gm.FindKey(false);
        Assert.NotNull(Obj("KeyIce"));
        // Distinct x values prove that each getter reads its own anchor.
        Obj("CoinAnchor").transform.position = new Vector3(1f, 0f, 0f);
        Obj("KeyFAnchor").transform.position = new Vector3(2f, 0f, 0f);
        Obj("KeyIAnchor").transform.position = new Vector3(3f, 0f, 0f);
        Assert.Equal(1f, Gm.GetWordPositionGold().x);
        Assert.Equal(2f, Gm.GetWordPositionKeyF().x);
        Assert.Equal(3f, Gm.GetWordPositionKeyI().x);
    }

    [Fact]
    public void SpiderPatrolsSnowBallRollsAndBreaks()
    {
        Load("Forest1");
        // After 19 frames the spider has reached the waypoint at x = -2 and flipped to y scale -1.
        Frames(19);
        Assert.Equal(-2f, Pos("Spider").x, 3);
        Assert.Equal(-1f, Obj("Spider").transform.localScale.y);
        snowBall ball = Find<snowBall>();
        // The ball only rolls with both the script and its collider enabled.
        ball.enabled = true;
        ball.GetComponent<CircleCollider2D>().enabled = true;
        Frames(10);
        Assert.Equal(-2f, Pos("SnowBall").x, 3);
        Touch("Fire", "SnowBall");
        Assert.Null(Obj("SnowBall"));
    }

    [Fact]
    public void OutOfLivesPopupClosesOrGoesShopping()
    {
        Load("Forest1");
        buystaminaxx popup = Find<buystaminaxx>();
        popup.xOutStamina();
        Assert.Null(Obj("OutOfLivesPopup"));
        popup.goShop();
        Frames(1);
        Assert.Equal("Home", Scene);
    }

    [Theory]
    [InlineData("yesHoiSinh", 49, "金币不足")]
    [InlineData("btnSkipLevel", 199, "你没有足够的金币")]
    public void NotEnoughGoldToastsAndTakesNothing(string button, int gold, string toast)
    {
        Load("Forest1");
        Touch("Fire", "Spider");
        GameConfig.Gold = gold;
        // Reflection calls the button by name, so the name must match a public GameManager method.
        typeof(GameManager).GetMethod(button).Invoke(Gm, null);
        Assert.Equal(toast, Toast);
        // The wait shows that no delayed revive or skip happens after the refusal.
        Frames(11);
        Assert.Equal(gold, GameConfig.Gold);
        Assert.Equal("RevivePage", Page);
    }

    [Fact]
    public void LeavingRefusedWithoutLivesOrWhileLoading()
    {
        Load("Forest1");
        // Taking 5 lives leaves none, so Next is refused and the level index stays 1.
        Find<LivesManager>().ConsumeLife(5);
        Gm.btnNext();
        Assert.Equal("你的体力已经用光了", Toast);
        Frames(1);
        Assert.Equal("Forest1", Scene);
        Assert.Equal(1, GameConfig.CurrentLevel);
        PlayerPrefs.SetInt("Lives", 5);
        Gm.btnPause();
        // While loading, Replay, Home and Next all do nothing. Time stays paused and lives stay at
        // 5.
        SceneMgr.isLoading = true;
        Gm.btnReplay();
        Gm.btnHome();
        Gm.btnNext();
        Frames(1);
        Assert.Equal("Forest1", Scene);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(5, PlayerPrefs.GetInt("Lives"));
    }

    [Theory]
    [InlineData("MI", "Reward video on MI")]
    [InlineData("OPPO", "Ad request 5, 10846 on OPPO")]
    [InlineData("VIVO", "Ad request 5, 10846 on VIVO")]
    [InlineData("TOUTIAO", "Ad request 5, 11046 on TOUTIAO")]
    [InlineData("TAPTAP", "Reward video on TAPTAP")]
    public void AdChannelsAskForVideosWithoutGranting(string channel, string reviveAd)
    {
        Load("Forest1");
        Sdk.channel = channel;
        Touch("Fire", "Spider");
        Gm.ReviveButtonOnClick();
        // Each video action sets its own state code: revive "1", skip "2", double "8".
        Assert.Equal("1", Sdk.videoState);
        Assert.Contains(reviveAd + ": no ad network, no ad shown", Log.ToString());
        Gm.SkipButtonOnClick();
        Assert.Equal("2", Sdk.videoState);
        Gm.DoubleReward();
        Assert.Equal("8", Sdk.videoState);
        Frames(11);
        Assert.Equal("RevivePage", Page);
        // No ad is shown, so nothing is granted: no gold, no toast, no win.
        Assert.Equal(0f, GameConfig.Gold);
        Assert.Null(Toast);
        // Two free skips reach the daily cap. The refusal leaves videoState at "8".
        Sdk.FreeSkipTimes = 2;
        Gm.SkipButtonOnClick();
        Assert.Equal("今天跳过关卡次数已达上限", Toast);
        Assert.Equal("8", Sdk.videoState);
        GameConfig.Gold = 200;
        Gm.btnSkipLevel();
        Frames(11);
        Assert.Equal("VicPage", Page);
        // With a channel set, the victory page shows RewardButton. With the default channel it
        // does not.
        Assert.NotNull(Obj("RewardButton"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    [InlineData(3, 3)]
    public void StarsAtAThirdTwoThirdsAndAll(int found, int stars)
    {
        Load("Forest1");
        Stars(3, found);
        // With the default channel the skip button wins directly.
        Gm.SkipButtonOnClick();
        Frames(11);
        Assert.Equal("VicPage", Page);
        Assert.Equal(stars > 0, Obj("Star1") != null);
        Assert.Equal(stars > 1, Obj("Star2") != null);
        Assert.Equal(stars > 2, Obj("Star3") != null);
        Assert.Equal(stars, PlayerPrefs.GetInt("Star_Forest1"));
        // Gold is 10 per star, so 2 stars give 20.
        Assert.Equal(stars * 10f, GameConfig.Gold);
    }

    [Fact]
    public void BestStarsAndUnlockKept()
    {
        // A worse result never lowers the stored best stars or the unlock level.
        PlayerPrefs.SetInt("Star_Forest1", 3);
        PlayerPrefs.SetInt("LevelUnlock", 9);
        Load("Forest1");
        Stars(3, 1);
        Gm.SkipButtonOnClick();
        Frames(11);
        Assert.NotNull(Obj("Star1"));
        Assert.Equal(3, PlayerPrefs.GetInt("Star_Forest1"));
        Assert.Equal(9, GameConfig.GetlevelUnlock());
    }

    [Theory]
    [InlineData(30, "Frozen1")]
    [InlineData(50, "Desert1")]
    [InlineData(70, "Home")]
    public void NextLevelCrossesWorlds(int level, string next)
    {
        // The next scene follows CurrentLevel, not the loaded scene: after 30 comes Frozen1, after
        // 50 Desert1, after 70 Home.
        GameConfig.CurrentLevel = level;
        Load("Forest1");
        Gm.btnNext();
        Frames(1);
        Assert.Equal(next, Scene);
        Assert.Equal(next, GameConfig.CurrentScene);
        Assert.Equal(level + 1, GameConfig.CurrentLevel);
    }

    [Fact]
    public void SwapOncePerHoldAndBackAfterRelease()
    {
        Load("Forest1");
        // One hold swaps only once, and releasing does not swap back. A new press swaps to Fire.
        Swap.OnPointerDown(null);
        Frames(2);
        Assert.Same(Obj("Ice").transform, Target);
        Frames(9);
        Assert.Same(Obj("Ice").transform, Target);
        Swap.OnPointerUp(null);
        Frames(2);
        Assert.Same(Obj("Ice").transform, Target);
        Swap.OnPointerDown(null);
        Frames(3);
        Assert.Same(Obj("Fire").transform, Target);
        Assert.True(FireController.Instance.arrow.activeSelf);
    }

    [Fact]
    public void SharedDoorWinsOnlyWithBothInside()
    {
        Load("Forest1");
        Touch("Fire", "SharedDoor");
        // Fire leaves before Ice enters, so the two are never inside together.
        Touch("Fire", "SharedDoor", false);
        Touch("Ice", "SharedDoor");
        Frames(25);
        Assert.Equal("GamePlay", Page);
        Assert.Null(Anim("FireDoor").currentState);
        Touch("Fire", "SharedDoor");
        Frames(25);
        Assert.Equal("VicPage", Page);
    }

    [Fact]
    public void SpiderTurnsAtEachWaypoint()
    {
        Load("Forest1");
        // The spider moves 0.1 per frame: frame 20 is at -1.9, and 39 more frames add 3.9 to reach
        // 2. The animator is off while it heads one way.
        Frames(20);
        Assert.Equal(-1.9f, Pos("Spider").x, 3);
        Assert.False(Anim("Spider").enabled);
        Frames(39);
        Assert.Equal(2f, Pos("Spider").x, 3);
        Assert.Equal(1f, Obj("Spider").transform.localScale.y);
        Assert.True(Anim("Spider").enabled);
        Frames(1);
        Assert.Equal(1.9f, Pos("Spider").x, 3);
        // Turning does not move the waypoint itself.
        Assert.Equal(-2f, Pos("Waypoint1").x);
    }

    [Fact]
    public void SnowBallStillUntilEnabledAndSurvivesGround()
    {
        Load("Forest1");
        Frames(5);
        // The ball stays at -4 until enabled. Touching Ground does not destroy it, and 5 frames
        // move it 1 unit.
        Assert.Equal(-4f, Pos("SnowBall").x);
        Assert.False(Obj("SnowBall").GetComponent<CircleCollider2D>().enabled);
        Find<snowBall>().enabled = true;
        Touch("SnowBall", "Ground");
        Frames(5);
        Assert.Equal(-3f, Pos("SnowBall").x, 3);
    }
}
