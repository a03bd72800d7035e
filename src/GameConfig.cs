/*
 * Static properties read and write PlayerPrefs on every access and hold no copy, so progress set
 * in one scene is seen in the next. Each getter supplies a default when its key is absent.
 * SetStarLevel and SetLevelUnLock write only a value higher than the one stored.
 */
using UnityEngine;

/// <summary>The player's progress, kept in PlayerPrefs, and the game's prices and store product ids.</summary>
public static class GameConfig
{
    public const int PricePet = 100;
    public const int StaminaPrice = 50;
    public const int SkipPrice = 200;
    public const int StaminaCost = 1;

    public static readonly string[] IAPACK = { "pack_ice", "pack_fire" };
    public static readonly string[] IAPGOLD = { "gold_1", "gold_2", "gold_3", "gold_4" };
    public static readonly string InfiniteStamina = "infinite_stamina";
    public static readonly string IAPREMOVEAD = "remove_ads";

    public static float Gold
    {
        get { return PlayerPrefs.GetFloat("Gold", 0f); }
        set { PlayerPrefs.SetFloat("Gold", value); }
    }

    public static int PetF
    {
        get { return PlayerPrefs.GetInt("PetF", 0); }
        set { PlayerPrefs.SetInt("PetF", value); }
    }

    public static int PetI
    {
        get { return PlayerPrefs.GetInt("PetI", 0); }
        set { PlayerPrefs.SetInt("PetI", value); }
    }

    public static bool HasPetF
    {
        // Stored as 1 or 0; any other stored number also reads as false.
        get { return PlayerPrefs.GetInt("HasPetF", 0) == 1; }
        set { PlayerPrefs.SetInt("HasPetF", value ? 1 : 0); }
    }

    public static bool HasPetI
    {
        get { return PlayerPrefs.GetInt("HasPetI", 0) == 1; }
        set { PlayerPrefs.SetInt("HasPetI", value ? 1 : 0); }
    }

    /// <summary>
    /// With nothing saved, play starts at level 1 with level id 1, and CurrentScene defaults to
    /// Forest1.
    /// </summary>
    public static int CurrentLevel
    {
        get { return PlayerPrefs.GetInt("CurrentLevel", 1); }
        set { PlayerPrefs.SetInt("CurrentLevel", value); }
    }

    public static int CurrentLevelID
    {
        get { return PlayerPrefs.GetInt("CurrentLevelID", 1); }
        set { PlayerPrefs.SetInt("CurrentLevelID", value); }
    }

    public static string CurrentScene
    {
        get { return PlayerPrefs.GetString("CurrentScene", "Forest1"); }
        set { PlayerPrefs.SetString("CurrentScene", value); }
    }

    /// <summary>Keeps the best stars won in a scene: a lower count never replaces a higher one.</summary>
    public static void SetStarLevel(string scene, int stars)
    {
        string key = "Star_" + scene;
        // Keys are per scene, e.g. Star_Forest3: with 2 stored, 1 leaves it at 2, and 3 replaces
        // it.
        if (stars > PlayerPrefs.GetInt(key, 0))
        {
            PlayerPrefs.SetInt(key, stars);
        }
    }

    /// <summary>Records the highest level passed.</summary>
    public static void SetLevelUnLock(int level)
    {
        // The unlock starts at 0; passing 5 after 7 keeps 7.
        if (level > GetlevelUnlock())
        {
            PlayerPrefs.SetInt("LevelUnlock", level);
        }
    }

    public static int GetlevelUnlock()
    {
        return PlayerPrefs.GetInt("LevelUnlock", 0);
    }
}
