// Stand-in for the ExaGames time-based lives system asset (not the asset itself): a small working
// lives count kept in PlayerPrefs, so the home screen and the levels share it.
using System;
using UnityEngine;

namespace ExaGames.Common.TimeBasedLifeSystem
{
    public class LivesManager : MonoBehaviour
    {
        public int MaxLives = 5;

        private int Lives
        {
            get { return PlayerPrefs.GetInt("Lives", MaxLives); }
            set { PlayerPrefs.SetInt("Lives", value); }
        }

        private bool HasInfiniteLives
        {
            get { return DateTime.Now.Ticks < long.Parse(PlayerPrefs.GetString("InfiniteLivesEnd", "0")); }
        }

        public bool HasMaxLives
        {
            get { return HasInfiniteLives || Lives >= MaxLives; }
        }

        public bool ConsumeLife(int amount)
        {
            if (HasInfiniteLives)
            {
                return true;
            }
            if (Lives < amount)
            {
                return false;
            }
            Lives -= amount;
            return true;
        }

        public void GiveLives(int amount)
        {
            Lives = Math.Min(Lives + amount, MaxLives);
        }

        public void GiveInifinite(int minutes)
        {
            PlayerPrefs.SetString("InfiniteLivesEnd", DateTime.Now.AddMinutes(minutes).Ticks.ToString());
        }
    }
}
