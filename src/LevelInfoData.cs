/*
 * A serializable record of one level's id and three coin amounts.
 */
using System;

[Serializable]
public class LevelInfoData
{
    public int levelID;
    public int coinRevive;
    public int coinStarRewardReplay;
    public int coinBonus;
}
