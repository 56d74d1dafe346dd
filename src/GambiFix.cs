/*
 * Runs in edit mode as well as in play mode. On Awake it collects the children of this object's
 * first child whose names contain "Ranking". It then wires the text components of their first
 * three children into the sibling LeaderBoardManager3's RankPositions, RankNames and RankPoints
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[ExecuteInEditMode]
public class GambiFix : MonoBehaviour
{
    LeaderBoardManager3 manager;
    public List<GameObject> Rankings = new List<GameObject>();

    void Awake()
    {
        manager = GetComponent<LeaderBoardManager3>();

        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            if (transform.GetChild(0).GetChild(i).name.Contains("Ranking"))
            {
                Rankings.Add(transform.GetChild(0).GetChild(i).gameObject);
            }
        }

        // Each array is filled by index from Rankings, so Rankings needs at least as many entries
        // as the array is long. Each entry also needs children at positions 0, 1 and 2 that carry
        // TextMeshProUGUI.
        for (int i = 0; i < manager.RankPositions.Length; i++)
        {
            manager.RankPositions[i] = Rankings[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        }
        for (int i = 0; i < manager.RankNames.Length; i++)
        {
            manager.RankNames[i] = Rankings[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        for (int i = 0; i < manager.RankPoints.Length; i++)
        {
            manager.RankPoints[i] = Rankings[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        }
    }
}
