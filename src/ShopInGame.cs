/*
 * Runs the in-game shop and refill buttons: spending gold on lives and pet stock, spending pet
 * stock to activate a pet, requesting reward videos through SDKManager per channel string, and
 * moving between pages through UIManager. Balances live in GameConfig. After most changes the
 * class posts EventID.UpdateCoin so listeners such as ShopPanel refresh, while GetGold and
 * OnBuyPack refresh through TextData instead. The pet, gold and life video methods only set
 * SDKManager.videoState and request an ad, without granting anything here; an unlisted channel
 * calls the matching Get method at once. Store purchases arrive through IAPMgr.OnProcessPurchase,
 * subscribed in Start and released in OnDestroy.
 */
using Com.ExaGames.Sample;
using ExaGames.Common.TimeBasedLifeSystem;
using GameTool;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopInGame : SingletonMonoBehaviour<ShopInGame>
{
    /// <summary>
    /// Scene reference to the life counter; BuyStamina, OnBuyInfiniteStamina, OnGetStamina and
    /// ProcessPurchase all read or add lives through it, so it must be assigned in the Inspector.
    /// </summary>
    [SerializeField] private LivesManager livesManager;
    /// <summary>
    /// Selection markers that are shown or hidden through ActiveSelectPetF and ActiveSelectPetI.
    /// </summary>
    [SerializeField] private GameObject selectPetFObj;
    [SerializeField] private GameObject selectPetIObj;
    private LevelInfoData levelInfoData;

    public void Start()
    {
        // Paired with the removal in OnDestroy so the static event stops calling into this shop
        // once it is destroyed.
        IAPMgr.OnProcessPurchase += ProcessPurchase;
    }

    private void OnDestroy()
    {
        IAPMgr.OnProcessPurchase -= ProcessPurchase;
    }

    public void OnPressGetPetF()
    {
        UIManager.Instance.ShowPage("BuyPetF");
    }

    public void OnPressGetPetI()
    {
        UIManager.Instance.ShowPage("BuyPetI");
    }

    public void OnPressUseF()
    {
        // An already active fire pet makes the button do nothing, so stock is not spent twice for
        // one activation.
        if (GameConfig.HasPetF) return;
        // With stock, one unit is consumed and the pet is activated, e.g. PetF 2 becomes 1 and
        // HasPetF becomes true; with no stock the pet shop page opens instead.
        if (GameConfig.PetF > 0)
        {
            GameConfig.HasPetF = true;
            GameConfig.PetF -= 1;
            this.PostEvent(EventID.UpdateCoin);
        }
        else
        {
            UIManager.Instance.ShowPage("PetshopPage");
        }
    }
    public void ActiveSelectPetF(bool active)
    {
        selectPetFObj.SetActive(active);
    }

    public void ActiveSelectPetI(bool active)
    {
        selectPetIObj.SetActive(active);
    }
    public void OnPressUserPetI()
    {
        // Same rules as OnPressUseF, applied to the ice pet's HasPetI flag and PetI stock.
        if (GameConfig.HasPetI) return;
        if (GameConfig.PetI > 0)
        {
            GameConfig.HasPetI = true;
            GameConfig.PetI -= 1;
            this.PostEvent(EventID.UpdateCoin);
        }
        else
        {
            UIManager.Instance.ShowPage("PetshopPage");
        }
    }
    public void BuyStamina()
    {
        // Full lives stop the purchase before any gold is checked or spent.
        if (livesManager.HasMaxLives)
        {
            ToastMgr.Instance.Show("哇，你的体力已经全部满了");
            return;
        }

        // Gold must be strictly above StaminaPrice: with a price of 10, 11 gold buys a life and
        // leaves 1, while exactly 10 is refused.
        if (GameConfig.Gold > GameConfig.StaminaPrice)
        {
            livesManager.GiveLives(1);
            GameConfig.Gold -= GameConfig.StaminaPrice;
            ToastMgr.Instance.Show("成功! + 1 体力");
            this.PostEvent(EventID.UpdateCoin);
        }
        else
        {
            ToastMgr.Instance.Show("金币不足");
        }
    }

    public void BuyPetF()
    {
        // Uses the same strict comparison as BuyStamina, so gold equal to PricePet is refused.
        if (GameConfig.Gold > GameConfig.PricePet)
        {
            GameConfig.PetF += 1;
            GameConfig.Gold -= GameConfig.PricePet;
            ToastMgr.Instance.Show("成功获得一个火精灵");
            this.PostEvent(EventID.UpdateCoin);
        }
        else
        {
             ToastMgr.Instance.Show("金币不足");
        }
    }

    public void BuyPetFADOnClick()
    {
        // The channel string picks which ad call is made; every branch that requests a video first
        // checks FreeFireTimes and sets videoState to "4", and none of them adds the pet here.
        if(SDKManager.GetInstance().channel == "MI")//小米
        {
            Debug.Log("免费获得火精灵");
            // The limit test is equality, so the request is blocked only while FreeFireTimes is
            // exactly 3.
            if (SDKManager.GetInstance().FreeFireTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "4";
                SDKManager.GetInstance().ShowMIRewardVideoAD();
            }
        }
        else if(SDKManager.GetInstance().channel == "OPPO") //OPPO
        {
            Debug.Log("免费获得火精灵");
            if (SDKManager.GetInstance().FreeFireTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "4";

                SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);

            }
        }
        else if (SDKManager.GetInstance().channel == "VIVO")//vivo
        {
            Debug.Log("免费获得火精灵");
            if (SDKManager.GetInstance().FreeFireTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "4";

                SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);

            }
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")//头条广告
        {
            Debug.Log("免费获得火精灵");
            if (SDKManager.GetInstance().FreeFireTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "4";

                SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
            }
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")//华为
        {
            
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")//TT平台
        {
            Debug.Log("免费获得火精灵");
            if (SDKManager.GetInstance().FreeFireTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "4";
                SDKManager.GetInstance().ShowV3RewardVideoAD();
            }
        }
        else
        {
            // A channel string matching none of the branches skips the video and grants the pet
            // directly through GetPetFADAward.
            Debug.Log("其他渠道免费获取");
            GetPetFADAward();
           
        }
    }

    /// <summary>
    /// Adds one fire pet to stock with no limit or gold check and posts UpdateCoin;
    /// BuyPetFADOnClick calls it directly for unlisted channels.
    /// </summary>
    public void GetPetFADAward()
    {
        GameConfig.PetF += 1;
        Debug.Log("获得火精灵");
        this.PostEvent(EventID.UpdateCoin);
    }

    /// <summary>
    /// Ice counterpart of BuyPetF, sharing PricePet and the strict gold comparison.
    /// </summary>
    public void BuyPetI()
    {
        if(GameConfig.Gold > GameConfig.PricePet)
        {
            GameConfig.PetI += 1;
            GameConfig.Gold -= GameConfig.PricePet;
            ToastMgr.Instance.Show("成功获得一个冰精灵");
            this.PostEvent(EventID.UpdateCoin);
        }
        else
        {
            ToastMgr.Instance.Show("金币不足");
        }
    }

    public void BuyPetIADOnClick()
    {
        // Mirrors BuyPetFADOnClick for the ice pet, using videoState "5" and blocking while
        // FreeIceTimes equals 3.
        if (SDKManager.GetInstance().channel == "MI")//小米
        {
            Debug.Log("免费获得冰精灵");
            if (SDKManager.GetInstance().FreeIceTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "5";
                SDKManager.GetInstance().ShowMIRewardVideoAD();
            }
        }
        else if (SDKManager.GetInstance().channel == "OPPO") //OPPO
        {
            Debug.Log("免费获得冰精灵");
            if (SDKManager.GetInstance().FreeIceTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "5";

                SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);

            }
        }
        else if (SDKManager.GetInstance().channel == "VIVO")//vivo
        {
            Debug.Log("免费获得冰精灵");
            if (SDKManager.GetInstance().FreeIceTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "5";

                SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);

            }
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")//头条广告
        {
            Debug.Log("免费获得冰精灵");
            if (SDKManager.GetInstance().FreeIceTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "5";

                SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
            }
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")//华为
        {
            
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")//TT平台
        {
            Debug.Log("免费获得冰精灵");
            if (SDKManager.GetInstance().FreeIceTimes == 3)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "5";
                SDKManager.GetInstance().ShowV3RewardVideoAD();
            }
        }
        else
        {
            Debug.Log("其他渠道免费获取");
            GetPetIADAward();
     
        }
    }

    /// <summary>
    /// Ice counterpart of GetPetFADAward: adds one to PetI and posts UpdateCoin without logging.
    /// </summary>
    public void GetPetIADAward()
    {
        GameConfig.PetI += 1;
        this.PostEvent(EventID.UpdateCoin);
    }
    public void OnBuyGold(int index)
    {
        // Requests a gold reward video with videoState "6" on the listed channels, blocked while
        // FreeCoinTimes equals 20.
        if (SDKManager.GetInstance().channel == "MI")//小米
        {
            Debug.Log("免费40金币");
            if (SDKManager.GetInstance().FreeCoinTimes == 20)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "6";
                SDKManager.GetInstance().ShowMIRewardVideoAD();
            }
        }
        else if (SDKManager.GetInstance().channel == "OPPO") //OPPO
        {
            Debug.Log("免费40金币");
            if (SDKManager.GetInstance().FreeCoinTimes == 20)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "6";
                SDKManager.GetInstance().AdShowRequest_Unity(5, 10844);
            }
        }
        else if (SDKManager.GetInstance().channel == "VIVO")//vivo
        {
            Debug.Log("免费40金币");
            if (SDKManager.GetInstance().FreeCoinTimes == 20)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "6";
                SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
            }
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")//头条广告
        {
            Debug.Log("免费40金币");
            if (SDKManager.GetInstance().FreeCoinTimes == 20)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "6";
                SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
            }
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")//华为
        {
           
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")//TT平台
        {
            Debug.Log("免费40金币");
            if (SDKManager.GetInstance().FreeCoinTimes == 20)
            {
                ToastMgr.Instance.Show("今天免费获取次数已达上限");
            }
            else
            {
                SDKManager.GetInstance().videoState = "6";
                SDKManager.GetInstance().ShowV3RewardVideoAD();
            }
        }
        else
        {
            Debug.Log("其他渠道免费获取");
            // Unlisted channels receive the gold at once through GetGold.
            GetGold();
        }
    }
        
    /// <summary>
    /// Adds a fixed 40 gold, e.g. 25 becomes 65, then flushes PlayerPrefs to disk and refreshes
    /// through TextData rather than posting UpdateCoin.
    /// </summary>
    public void GetGold()
    {
        Debug.Log("获得40金币");
        GameConfig.Gold += 40;
        PlayerPrefs.Save();
        TextData.GetInstance().UpdateData();
    }
    public void OnBuyPack(int index)
    {
        // Index 0 costs 750 gold for 10 ice and 10 fire pets, and index 1 costs 1000 gold for 20
        // of each; any other index does nothing. Unlike the single-pet purchases, gold equal to
        // the cost is enough, so 750 gold buys pack 0 and leaves 0.
        if(index == 0)
        {
            if (GameConfig.Gold >= 750)
            {
                GameConfig.Gold -= 750;
                GameConfig.PetI += 10;
                GameConfig.PetF += 10;
                // PlayerPrefs is flushed only after the balance and both stocks have changed.
                PlayerPrefs.Save();
                ToastMgr.Instance.Show("成功!");
                TextData.GetInstance().UpdateData();
            }
            else
            {
                ToastMgr.Instance.Show("金币不足");
            }
        }
        if(index == 1)
        {
            if (GameConfig.Gold >= 1000)
            {
                GameConfig.Gold -= 1000;
                GameConfig.PetI += 20;
                GameConfig.PetF += 20;
                PlayerPrefs.Save();
                ToastMgr.Instance.Show("成功!");
                TextData.GetInstance().UpdateData();
            }
            else
            {
                ToastMgr.Instance.Show("金币不足");
            }
        }
        
    }
    public void OnBuyRemoveAd()
    {
        // Hands the GameConfig.IAPREMOVEAD product to IAPMgr; this class's ProcessPurchase does
        // not act on that id.
        IAPMgr.Instance.BuyProductID(GameConfig.IAPREMOVEAD);
    }

    public void OnBuyInfiniteStamina()
    {
        // Despite the name, this grants single lives through a reward video with videoState "3".
        // Full lives stop it first, and unlike the pet and gold requests no free-count limit is
        // checked here.
        if (livesManager.HasMaxLives)
        {
            ToastMgr.Instance.Show("哇，你的体力已经全部满了");
            return;
        }
        if (SDKManager.GetInstance().channel == "MI")//小米
        {
            Debug.Log("点击了看视频免费体力");
            SDKManager.GetInstance().videoState = "3";
            SDKManager.GetInstance().ShowMIRewardVideoAD();
        }
        else if (SDKManager.GetInstance().channel == "OPPO") //OPPO
        {
            Debug.Log("点击了看视频免费体力");
            SDKManager.GetInstance().videoState = "3";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10845);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")//vivo
        {
            Debug.Log("点击了看视频免费体力");
            SDKManager.GetInstance().videoState = "3";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 10846);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")//头条广告
        {
            Debug.Log("点击了看视频免费体力");
            SDKManager.GetInstance().videoState = "3";
            SDKManager.GetInstance().AdShowRequest_Unity(5, 11046);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")//华为
        {
            
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")//TT平台
        {
            Debug.Log("点击了看视频免费体力");
            SDKManager.GetInstance().videoState = "3";
            SDKManager.GetInstance().ShowV3RewardVideoAD();
        }
        else
        {
            Debug.Log("其他渠道免费获取");
            // Unlisted channels get the life at once through OnGetStamina.
            OnGetStamina();
        }
    }
    /// <summary>
    /// Adds one life with no full-lives or gold check, so any such check has to happen before it is
    /// called.
    /// </summary>
    public void OnGetStamina()
    {
        livesManager.GiveLives(1);
        this.PostEvent(EventID.UpdateCoin);
    }

    public void OnPressClose()
    {
        UIManager.Instance.ShowPage(UIManager.Instance.GetDefaultPage(), false);
    }
    public void OnPressBack()
    {
        // Some channels request an ad as the page closes; whichever branch runs, including an
        // unlisted channel, the default page is shown afterwards.
        if (SDKManager.GetInstance().channel == "MI")//小米
        {
            Debug.Log("点击了商店界面和体力界面的关闭按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO") //OPPO
        {
            Debug.Log("点击了商店界面和体力界面的关闭按钮");

            SDKManager.GetInstance().AdShowRequest_Unity(6, 10783);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")//vivo
        {
            Debug.Log("点击了商店界面和体力界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")//头条广告
        {
            Debug.Log("点击了商店界面和体力界面的关闭按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")//华为
        {
            
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")//TT平台
        {
            Debug.Log("点击了商店界面和体力界面的关闭按钮");
        }
        // Runs for every channel, after any ad request above.
        UIManager.Instance.ShowDefaultPage();
    }

    public void OnPressShowPreviewPage()
    {
        UIManager.Instance.ShowPreviousPage();
    }

    public void OnPressOpenShop()
    {
    }

    public void OnPressOpenRefill()
    {
        // Same per-channel ad requests as OnPressBack, after which RefillPage opens for every
        // channel.
        if (SDKManager.GetInstance().channel == "MI")//小米
        {
            Debug.Log("点击了主界面的体力按钮");
        }
        else if (SDKManager.GetInstance().channel == "OPPO") //OPPO
        {
            Debug.Log("点击了主界面的体力按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10783);
        }
        else if (SDKManager.GetInstance().channel == "VIVO")//vivo
        {
            Debug.Log("点击了主界面的体力按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(6, 10843);
        }
        else if (SDKManager.GetInstance().channel == "TOUTIAO")//头条广告
        {
            Debug.Log("点击了主界面的体力按钮");
            SDKManager.GetInstance().AdShowRequest_Unity(3, 10750);
        }
        else if (SDKManager.GetInstance().channel == "HUAWEI")//华为
        {
            
        }
        else if (SDKManager.GetInstance().channel == "TAPTAP")//TT平台
        {
            Debug.Log("点击了主界面的体力按钮");
        }
        UIManager.Instance.ShowPage("RefillPage");
    }

    public void OnPressWatchAdsBtn()
    {
    }

    public void ProcessPurchase(PurchaseEventArgs args)
    {
        // Only the product whose id matches GameConfig.InfiniteStamina under an ordinal,
        // case-sensitive comparison is handled; it passes 1440 to livesManager.GiveInifinite, and
        // every other product id is ignored by this handler.
        if (String.Equals(args.purchasedProduct.definition.id, GameConfig.InfiniteStamina, StringComparison.Ordinal))
        {
            livesManager.GiveInifinite(1440);
        }
    }

    public void ResTore()
    {
        // Delegates restoring earlier store purchases to IAPMgr.
        IAPMgr.Instance.RestorePurchases();
    }

    public void ExitShop()
    {
        Debug.Log(IceController.Instance.Die);
        Debug.Log(FireController.Instance.Die);
        // The default page is shown only if neither the ice nor the fire controller reports Die;
        // if either has died, the game-over page opens instead.
        if (!IceController.Instance.Die && !FireController.Instance.Die)
        {
            UIManager.Instance.ShowDefaultPage();
        }
        else
        {
            UIManager.Instance.ShowPage("GameOverPage");
        }
    }
}
