/*
 * Exercises the in-game shop against a loaded scene, asserting on the gold balance, pet counts,
 * lives, toasts, the active page, log text and saved PlayerPrefs keys. Each test loads a scene
 * first, then calls shop handlers through the `ShopInGame`, `buttonStartGame` and `SDKManager`
 * singletons. Store purchases are simulated through `IAPMgr` test hooks, and ad flows are checked
 * only through `videoState` and log lines, since no ad is ever shown.
 */
using System;
using System.Linq;
using ExaGames.Common.TimeBasedLifeSystem;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static GameConfig;

public class ShopTests : GameTest
{
    /// <summary>
    /// Text object names whose labels show store prices. The last test pairs them by index with
    /// product ids, so this order must follow IAPACK, then IAPGOLD, then InfiniteStamina.
    /// </summary>
    private static readonly string[] Labels = { "packIPrice", "packFPrice", "gold1Price", "gold2Price", "gold3Price", "gold4Price", "infiniteStamina" };

    /// <summary>
    /// Channel codes that each ad test runs under, one case per code.
    /// </summary>
    public static TheoryData<string> Channels = new TheoryData<string> { "MI", "OPPO", "VIVO", "TOUTIAO", "TAPTAP" };

    private static ShopInGame Shop => ShopInGame.Instance;

    private static buttonStartGame Home => Find<buttonStartGame>();

    private static SDKManager Sdk => SDKManager.GetInstance();

    private static string Label(string name) => Obj(name).GetComponent<Text>().text;

    [Fact]
    public void PetsBoughtGivenAndUsed()
    {
        Load("Home");
        // 201 minus two pet purchases leaves 1, so the pair costs 200 in total.
        Gold = 201;
        Shop.BuyPetF();
        Assert.Equal("成功获得一个火精灵", Toast);
        Shop.BuyPetI();
        Assert.Equal("成功获得一个冰精灵", Toast);
        Assert.Equal(1f, Gold);
        Shop.BuyPetFADOnClick();
        Shop.BuyPetIADOnClick();
        Shop.OnPressUseF();
        Shop.OnPressUserPetI();
        Assert.True(HasPetF && HasPetI);
        Assert.Equal(1, PetF);
        Assert.Equal("1", Label("PetI"));
        Shop.OnPressGetPetF();
        Assert.Equal("BuyPetF", Page);
        Shop.OnPressGetPetI();
        Assert.Equal("BuyPetI", Page);
        Home.Shop();
        Shop.ActiveSelectPetF(false);
        Shop.ActiveSelectPetI(false);
        // Both select markers must be gone: `??` only yields null when each lookup does.
        Assert.Null(Obj("SelectPetF") ?? Obj("SelectPetI"));
        Shop.ActiveSelectPetF(true);
        Shop.ActiveSelectPetI(true);
        // Uses Unity's implicit bool on objects, so both markers must exist.
        Assert.True(Obj("SelectPetF") && Obj("SelectPetI"));
        // In a level scene, the two uses use up the remaining pets, leaving both counts at zero.
        Load("Forest2");
        Shop.OnPressUseF();
        Shop.OnPressUserPetI();
        Assert.Equal(0, PetF + PetI);
    }

    [Fact]
    public void LivesBoughtGivenAndUnlimited()
    {
        Load("Home");
        LivesManager lives = Find<LivesManager>();
        lives.ConsumeLife(2);
        // The stamina price is 50 (see the equal-balance test), so 51 leaves 1.
        Gold = 51;
        Shop.BuyStamina();
        Assert.Equal("成功! + 1 体力", Toast);
        Assert.Equal(1f, Gold);
        Assert.False(lives.HasMaxLives);
        Shop.OnBuyInfiniteStamina();
        Assert.True(lives.HasMaxLives);
        // A completed InfiniteStamina purchase makes lives unlimited: consuming 5 still succeeds
        // and lives stay at max.
        IAPMgr.CompletePurchaseForTest(new Product(InfiniteStamina, "¥6"));
        Assert.True(lives.ConsumeLife(5));
        Assert.True(lives.HasMaxLives);
    }

    [Fact]
    public void GoldAndPacks()
    {
        Load("Home");
        Gold = 1790;
        Shop.OnBuyPack(0);
        Assert.Equal("成功!", Toast);
        // 1790 - 750 = 1040 for pack 0; pack 1 then costs 1000, leaving 40.
        Assert.Equal(1040f, Gold);
        Shop.OnBuyPack(1);
        Assert.Equal(40f, Gold);
        // Pack 0 grants 10 of each pet and pack 1 grants 20, giving 30.
        Assert.Equal(30, PetF);
        Assert.Equal(30, PetI);
        Shop.OnBuyGold(0);
        // With no channel set, gold option 0 adds 40 directly: 40 becomes 80.
        Assert.Equal(80f, Gold);
        Assert.Equal("80", Label("Gold"));
    }

    [Fact]
    public void StoreUnreachableAndPricesFree()
    {
        Load("Home");
        Shop.OnBuyRemoveAd();
        Shop.ResTore();
        Assert.Contains("remove_ads not bought", Log.ToString());
        Assert.Contains("no purchase restored", Log.ToString());
        Home.Shop();
        // With no store products loaded, each price label falls back to the same free text.
        Assert.All(Labels, l => Assert.Equal("免费获取", Label(l)));
    }

    [Fact]
    public void ShopNavigation()
    {
        Load("Home");
        Home.Shop();
        Shop.OnPressOpenRefill();
        Assert.Equal("RefillPage", Page);
        Shop.OnPressClose();
        Assert.Equal("HomePage", Page);
        Shop.OnPressShowPreviewPage();
        Assert.Equal("ShopPage", Page);
        Shop.OnPressOpenRefill();
        Shop.OnPressBack();
        Assert.Equal("HomePage", Page);
        Shop.OnPressShowPreviewPage();
        // After Back, the preview button is expected to leave the page on HomePage.
        Assert.Equal("HomePage", Page);
        Load("Forest1");
        Shop.OnPressOpenRefill();
        Shop.ExitShop();
        Assert.Equal("GamePlay", Page);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void ExitShop_DeadCharacterShowsGameOver(bool fire, bool ice)
    {
        Load("Forest1");
        FireController.Instance.Die = fire;
        IceController.Instance.Die = ice;
        Shop.OnPressOpenRefill();
        Shop.ExitShop();
        // Runs once per dead character; either one alone sends ExitShop to the game-over page.
        Assert.Equal("GameOverPage", Page);
    }

    [Fact]
    public void Gold_BalanceEqualToPriceIsRefused()
    {
        Load("Home");
        LivesManager lives = Find<LivesManager>();
        lives.ConsumeLife(1);
        Gold = PricePet;
        Shop.BuyPetF();
        Shop.BuyPetI();
        Gold = StaminaPrice;
        Shop.BuyStamina();
        // A balance exactly equal to the price is refused for both pets and stamina, giving three
        // refusal toasts.
        Assert.Equal(3, Count("Toast: 金币不足"));
        Assert.Equal(50f, Gold);
        Assert.Equal(0, PetF + PetI);
        Assert.False(lives.HasMaxLives);
    }

    [Theory]
    [InlineData(0, 750, 10)]
    [InlineData(1, 1000, 20)]
    public void Packs_ExactBalanceIsAccepted(int pack, int price, int pets)
    {
        Load("Home");
        // Unlike pets and stamina, packs accept an exact balance: one gold short is refused, and
        // exactly the price leaves 0.
        Gold = price - 1;
        Shop.OnBuyPack(pack);
        Assert.Equal("金币不足", Toast);
        Assert.Equal(price - 1, Gold);
        Assert.Equal(0, PetF + PetI);
        Gold = price;
        Shop.OnBuyPack(pack);
        Assert.Equal(0f, Gold);
        Assert.Equal(pets, PetF);
        Assert.Equal(pets, PetI);
    }

    [Fact]
    public void Lives_FullLivesRefusedAndOnlyInfiniteProductCounts()
    {
        Load("Home");
        LivesManager lives = Find<LivesManager>();
        Gold = 500;
        Shop.BuyStamina();
        Sdk.channel = "MI";
        Shop.OnBuyInfiniteStamina();
        // Both the gold purchase and the MI infinite-stamina path are refused at full lives, and
        // no video state is set.
        Assert.Equal(2, Count("Toast: 哇，你的体力已经全部满了"));
        Assert.Equal(500f, Gold);
        Assert.Null(Sdk.videoState);
        lives.ConsumeLife(1);
        // A gold product purchase must not count as unlimited lives.
        IAPMgr.CompletePurchaseForTest(new Product(IAPGOLD[0], "¥1"));
        Assert.False(lives.HasMaxLives);
        IAPMgr.CompletePurchaseForTest(new Product(InfiniteStamina, "¥6"));
        long end = long.Parse(PlayerPrefs.GetString("InfiniteLivesEnd"));
        // The stored end tick lies 24 hours ahead; the lower bound allows a minute of drift
        // between the purchase and this check.
        Assert.InRange(end, DateTime.Now.AddMinutes(1439).Ticks, DateTime.Now.AddMinutes(1440).Ticks);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Pets_SecondUseTakesNoneAndNoneLeftOpensPetshop(bool ice)
    {
        Load("Home");
        Action use = ice ? Shop.OnPressUserPetI : Shop.OnPressUseF;
        string key = ice ? "PetI" : "PetF";
        // With no pets owned, use opens the pet shop instead of consuming anything.
        use();
        Assert.Equal("PetshopPage", Page);
        Assert.False(HasPetF || HasPetI);
        Home.OnBackToHome();
        PlayerPrefs.SetInt(key, 2);
        // From 2, two presses leave 1, so the second press consumes nothing and stays on HomePage.
        use();
        use();
        Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal("HomePage", Page);
    }

    [Theory]
    [MemberData(nameof(Channels))]
    public void AdChannels_VideosSetStateAndAskWithoutGranting(string channel)
    {
        Load("Home");
        LivesManager lives = Find<LivesManager>();
        lives.ConsumeLife(1);
        Sdk.channel = channel;
        // Each ad button paired with the video-state code it is expected to set.
        var paths = new (Action click, string state)[]
        {
            (Shop.BuyPetFADOnClick, "4"), (Shop.BuyPetIADOnClick, "5"), (() => Shop.OnBuyGold(0), "6"),
            (Shop.OnBuyInfiniteStamina, "3"), (Home.OnDoubleAwardVideo, "7"),
        };
        foreach (var (click, state) in paths)
        {
            Sdk.videoState = null;
            // The log is cleared per click, so "no ad shown" is counted for that click alone.
            Log.GetStringBuilder().Clear();
            click();
            Assert.Equal(state, Sdk.videoState);
            Assert.Equal(1, Count("no ad shown"));
        }
        Assert.Equal(0f, Gold);
        Assert.Equal(0, PetF + PetI);
        Assert.False(lives.HasMaxLives);
        // No reward is granted and no day key is written, because no video completes.
        Assert.False(PlayerPrefs.HasKey("currentDay"));
    }

    [Theory]
    [MemberData(nameof(Channels))]
    public void AdChannels_DailyCapsStopFreeRewards(string channel)
    {
        Load("Home");
        Sdk.channel = channel;
        // Counters set at their daily caps, so each free request is refused before any video
        // starts.
        Sdk.FreeFireTimes = Sdk.FreeIceTimes = 3;
        Sdk.FreeCoinTimes = 20;
        Shop.BuyPetFADOnClick();
        Shop.BuyPetIADOnClick();
        Shop.OnBuyGold(0);
        Assert.Equal(3, Count("Toast: 今天免费获取次数已达上限"));
        Assert.Null(Sdk.videoState);
        Assert.Equal(0, Count("no ad shown"));
    }

    [Fact]
    public void ShopPanel_ShowsStorePricesOnUpdateCoin()
    {
        Load("Home");
        Home.Shop();
        string[] ids = IAPACK.Concat(IAPGOLD).Append(InfiniteStamina).ToArray();
        // Assigns price "¥i" to the i-th id. GetPetFADAward is expected to refresh the labels to
        // these store prices.
        Find<IAPMgr>().SetProductsForTest(ids.Select((id, i) => new Product(id, "¥" + i)).ToList());
        Shop.GetPetFADAward();
        Assert.Equal(Labels.Select((l, i) => "¥" + i), Labels.Select(Label));
    }
}
