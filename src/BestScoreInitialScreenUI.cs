/*
 * Shows the stored best score and a rank title on a start screen. Start reads the "BestScore"
 * Steam stat, or uses 0 when Steam is not initialized, and writes it to ScoreText. It then fills
 * the title table and picks a title from it.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BestScoreInitialScreenUI : MonoBehaviour
{
    public TextMeshProUGUI ScoreText;

    public TextMeshProUGUI TitleText;

    public List<ScoreTitle> Titles = new List<ScoreTitle>();

    private void Start()
    {

        int tmpValue;
        if (SteamManager.Initialized)
        {

            SteamUserStats.GetStat("BestScore", out tmpValue);

        }
        else
        {

            tmpValue = 0;
            Debug.Log("Steam not initialized");

        }

        ScoreText.text = tmpValue.ToString();




        // Keep the thresholds ascending, because the loop below stops at the first entry whose
        // minimum exceeds the score.
        Titles.Add(new ScoreTitle("Frog",500));

        Titles.Add(new ScoreTitle("Initiate", 1000));

        Titles.Add(new ScoreTitle("Acolyte", 1500));

        Titles.Add(new ScoreTitle("Apprentice", 2000));

        Titles.Add(new ScoreTitle("Sorcerer", 2500));

        Titles.Add(new ScoreTitle("Wizard", 3000));

        Titles.Add(new ScoreTitle("Mage", 3500));

        Titles.Add(new ScoreTitle("True Mage", 4000));

        Titles.Add(new ScoreTitle("Grand Mage", 4500));

        Titles.Add(new ScoreTitle("Arkmage", 5000));

        Titles.Add(new ScoreTitle("Divine", 5001));

        // The last title is the default and stays when no threshold exceeds the score. A score of
        // 1200 passes 500 and 1000, then stops at Acolyte (1500), and a score of 0 gives Frog. A
        // score of 5000 gives Divine through the 5001 threshold, and 5001 or more keeps Divine as
        // the default.
        TitleText.text = Titles[Titles.Count-1].Title;

        for (int i = 0; i < Titles.Count; i++)
        {
            if (tmpValue < Titles[i].MinimumScore)
            {
                TitleText.text = Titles[i].Title;
                break;
            }
        }
    }

}
