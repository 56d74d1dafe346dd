/*
 * Keeps the player's money in a static field mirrored to the Steam stat "Money". Start waits two
 * seconds, then reads the stat, or polls each frame through GetSteamMoney until Steam initializes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoneyManager : MonoBehaviour
{
    public static int Money;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        if(SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.GetStat("Money", out Money);
        }
        else
        {
            StartCoroutine(GetSteamMoney());
        }
    }

    private void Update()
    {
    }

    public static void IncrementMoney(int amount)
    {
        Money += amount;
        // Without Steam, the amount changes only in memory and is not written to the stat.
        if (SteamManager.Initialized)
        {
            bool setMoney = Steamworks.SteamUserStats.SetStat("Money", Money);
        }
        else
        {
            Debug.Log("Steam nem");
        }
    }

    public static void SpendMoney(int amount)
    {
        Money -= amount;
        // Spending past zero clamps: 30 minus 50 gives 0, not -20.
        if(Money < 0)
        {
            Money = 0;
        }
        if(SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.SetStat("Money", Money);
        }
    }
    private IEnumerator GetSteamMoney()
    {
        while(!SteamManager.Initialized)
        {
            Debug.Log("Steam nao logada");
            yield return null;
        }
        Steamworks.SteamUserStats.GetStat("Money", out Money);
        Debug.Log(Money);
    }
}
