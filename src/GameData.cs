/*
 * A serializable holder for an array of per-level LevelInfoData records.
 */
using System;

[Serializable]
public class GameData
{
    public LevelInfoData[] levelsInfo;
}
