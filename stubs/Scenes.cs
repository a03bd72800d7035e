// Stand-in for the game's Unity scene files (not the scenes themselves): builds each scene's objects
// in code, with the references a scene file would hold. Art and sounds are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using ExaGames.Common.TimeBasedLifeSystem;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] BuildList = new[] { "Loading", "Home" }
        .Concat(Enumerable.Range(1, 30).Select(i => "Forest" + i))
        .Concat(Enumerable.Range(1, 20).Select(i => "Frozen" + i))
        .Concat(Enumerable.Range(1, 20).Select(i => "Desert" + i))
        .ToArray();

    public static void Build(string name)
    {
        if (name == "Home")
        {
            BuildHome();
        }
        else if (Array.IndexOf(BuildList, name) > 1)
        {
            BuildLevel();
        }
        else if (name != "Loading")
        {
            Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build list");
        }
    }

    private static void BuildHome()
    {
        LivesManager lives = Managers();
        Transform canvas = Ui("Canvas", null).transform;
        Transform pages = Pages(canvas, "HomePage", "HomePage", "ShopPage", "SettingPage", "ReadyPage", "TimeRewardPage",
            "RefillPage", "PetshopPage", "BuyPetF", "BuyPetI");
        Shop(pages, lives);

        GameObject panel = Ui("DayAwardPanel", canvas);
        GameObject[] days = Enumerable.Range(1, 7).Select(i => DayButton(panel.transform, i)).ToArray();
        GameObject[] claimed = Enumerable.Range(1, 7).Select(i => Ui("Claimed" + i, panel.transform, typeof(Image))).ToArray();
        GameObject doubleButton = Ui("DoubleAwardButton", panel.transform, typeof(Button));
        panel.SetActive(false);

        Transform home = pages.Child("HomePage").transform;
        buttonStartGame start = canvas.gameObject.AddComponent<buttonStartGame>();
        DailyAwardFrame frame = canvas.gameObject.AddComponent<DailyAwardFrame>();
        foreach (Component checkIn in new Component[] { start, frame })
        {
            Set(checkIn, "dayAwardPanel", panel);
            Set(checkIn, "dayAwardButtons", days);
            Set(checkIn, "dayGetAwardButtons", claimed);
            Set(checkIn, "doubleAwardButton", doubleButton);
        }
        start.btnRemoveAds = Ui("BtnRemoveAds", home, typeof(Button));
        start.snow = new GameObject("Snow");
        start.snow.transform.parent = home;
        Toast(canvas);
    }

    private static void BuildLevel()
    {
        LivesManager lives = Managers();
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(ProCamera2D)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);

        FireController fire = Character<FireController>("Fire", "Player", -3f);
        fire.arrow = fire.transform.Child("Arrow");
        fire.sang = fire.transform.Child("Sang");
        fire.anim = fire.GetComponent<Animator>();
        IceController ice = Character<IceController>("Ice", "PlayerIce", 3f);
        ice.arrow = ice.transform.Child("Arrow");
        ice.sang = ice.transform.Child("Sang");
        ice.anim = ice.GetComponent<Animator>();

        GameObject fireDoor = Place("FireDoor", "Untagged", -6f, 0f, typeof(OpenDoor), typeof(Collider2D), typeof(Animator));
        fireDoor.GetComponent<OpenDoor>().FireDoor = fireDoor;
        GameObject iceDoor = Place("IceDoor", "Untagged", 6f, 0f, typeof(openDoorIce), typeof(Collider2D), typeof(Animator));
        iceDoor.GetComponent<openDoorIce>().IceDoor = iceDoor;
        Place("SharedDoor", "Untagged", 0f, 4f, typeof(openDoorVa), typeof(Collider2D), typeof(Animator));
        Place("Ground", "Ground", 0f, -1f, typeof(Collider2D));

        GameObject spider = Place("Spider", "Enemy", 0f, 2f, typeof(SpiderMove), typeof(Animator), typeof(Collider2D));
        SpiderMove move = spider.GetComponent<SpiderMove>();
        move.pos1 = Place("Waypoint1", "Untagged", -2f, 2f).transform;
        move.pos2 = Place("Waypoint2", "Untagged", 2f, 2f).transform;
        move.pos1.parent = spider.transform;
        move.pos2.parent = spider.transform;
        Place("SnowBall", "Enemy", -4f, 1f, typeof(snowBall), typeof(CircleCollider2D)).GetComponent<snowBall>().index = 2f;

        Transform canvas = Ui("Canvas", null).transform;
        Transform pages = Pages(canvas, "GamePlay", "GamePlay", "RevivePage", "PausePage", "SkipPage", "VicPage", "GameOverPage",
            "TimeRewardPage", "ShopPage", "PetshopPage", "BuyPetF", "BuyPetI", "RefillPage");
        Shop(pages, lives);
        Transform hud = pages.Child("GamePlay").transform;
        Transform vic = pages.Child("VicPage").transform;

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        Set(manager, "livesManager", lives);
        Set(manager, "starsObj", Enumerable.Range(1, 3).Select(i => Ui("Star" + i, vic, typeof(Image))).ToArray());
        Set(manager, "bonusStarText", Label(vic, "BonusStarText"));
        Set(manager, "goldCompleteText", Label(vic, "GoldCompleteText"));
        Set(manager, "coinRewardText", Label(vic, "CoinRewardText"));
        Set(manager, "rewardButtonVic", Ui("RewardButton", vic, typeof(Button)));
        Set(manager, "reviveCostText", Label(pages.Child("RevivePage").transform, "ReviveCostText"));
        Set(manager, "skipPriceText", Label(pages.Child("SkipPage").transform, "SkipPriceText"));
        manager.fire = true;
        manager.textlv = Label(hud, "LevelText");
        Set(manager, "starSlider", Ui("StarSlider", hud, typeof(Slider)).GetComponent<Slider>());
        manager.btnSwap = Ui("SwapButton", hud, typeof(Button), typeof(touchButton)).GetComponent<touchButton>();
        Set(manager, "keyFire", Ui("KeyFire", hud, typeof(Image)));
        Set(manager, "keyIce", Ui("KeyIce", hud, typeof(Image)));
        Set(manager, "coinTrans", Ui("CoinAnchor", hud).transform);
        Set(manager, "keyFTrans", Ui("KeyFAnchor", hud).transform);
        Set(manager, "keyITrans", Ui("KeyIAnchor", hud).transform);
        manager.EffectStar = PlayerLoop.Asset(new GameObject("EffectStar"));

        Ui("OutOfLivesPopup", canvas, typeof(buystaminaxx), typeof(buyStamina));
        Toast(canvas);
    }

    private static LivesManager Managers()
    {
        GameObject managers = new GameObject("Managers", typeof(AudioSource), typeof(AudioManager), typeof(API), typeof(IAPMgr),
            typeof(LivesManager));
        AudioManager audio = managers.GetComponent<AudioManager>();
        audio.source = managers.GetComponent<AudioSource>();
        audio.clips = new[] { new AudioClip { name = "Click" }, new AudioClip { name = "Win" } };
        return managers.GetComponent<LivesManager>();
    }

    private static Transform Pages(Transform canvas, string defaultPage, params string[] names)
    {
        TextData data = Ui("TopBar", canvas, typeof(TextData)).GetComponent<TextData>();
        data.goldText = Label(data.transform, "Gold");
        data.petFText = Label(data.transform, "PetF");
        data.petIText = Label(data.transform, "PetI");
        GameObject pages = Ui("Pages", canvas, typeof(UIManager));
        pages.GetComponent<UIManager>().defaultPage = defaultPage;
        foreach (string page in names)
        {
            Ui(page, pages.transform);
        }
        return pages.transform;
    }

    private static void Shop(Transform pages, LivesManager lives)
    {
        Transform shopPage = pages.Child("ShopPage").transform;
        ShopInGame shop = pages.parent.gameObject.AddComponent<ShopInGame>();
        Set(shop, "livesManager", lives);
        Set(shop, "selectPetFObj", Ui("SelectPetF", shopPage, typeof(Image)));
        Set(shop, "selectPetIObj", Ui("SelectPetI", shopPage, typeof(Image)));
        ShopPanel panel = shopPage.gameObject.AddComponent<ShopPanel>();
        foreach (string price in new[] { "packIPrice", "packFPrice", "gold1Price", "gold2Price", "gold3Price", "gold4Price", "infiniteStamina" })
        {
            Set(panel, price, Label(shopPage, price));
        }
    }

    private static void Toast(Transform canvas)
    {
        ToastMgr toast = Ui("Toast", canvas, typeof(ToastMgr)).GetComponent<ToastMgr>();
        toast.text = Label(toast.transform, "ToastText");
        toast.text.gameObject.SetActive(false);
    }

    private static GameObject DayButton(Transform panel, int day)
    {
        GameObject button = Ui("Day" + day, panel);
        Ui("Box", button.transform, typeof(Image), typeof(Button));
        Ui("Label", button.transform, typeof(Image), typeof(Button));
        return button;
    }

    private static T Character<T>(string name, string tag, float x) where T : Component
    {
        GameObject character = Place(name, tag, x, 0f, typeof(Collider2D), typeof(Animator), typeof(T));
        Place("Arrow", "Untagged", x, 1f).transform.parent = character.transform;
        Place("Sang", "Untagged", x, 0f).transform.parent = character.transform;
        return character.GetComponent<T>();
    }

    private static GameObject Place(string name, string tag, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name, types) { tag = tag };
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    private static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types.Prepend(typeof(RectTransform)).ToArray());
        go.transform.parent = parent;
        return go;
    }

    private static Text Label(Transform parent, string name)
    {
        return Ui(name, parent, typeof(Text)).GetComponent<Text>();
    }

    private static GameObject Child(this Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                return parent.GetChild(i).gameObject;
            }
        }
        return null;
    }

    /// <summary>Sets a serialized field, private or public, as the scene file holds it.</summary>
    private static void Set(Component component, string field, object value)
    {
        // Writes the named field whether it is serialized or not, but finds no private field
        // declared in a base class, and an unknown name makes GetField return null, so SetValue
        // throws. Unity's scene loading fills only serialized fields, private base-class ones
        // included, and skips names that match no field.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
