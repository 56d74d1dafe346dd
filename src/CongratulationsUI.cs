/*
 * Runs the end-of-game sequence: after three seconds it shows the congratulations screen, and five
 * seconds later it swaps that screen for the credits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CongratulationsUI : Singleton<CongratulationsUI>
{
    public GameObject CongratulationsScreen;
    public GameObject CreditsScreen;

    public void FinishGame()
    {
        StartCoroutine(FinishingCoroutine());
    }
    IEnumerator FinishingCoroutine()
    {
        yield return new WaitForSeconds(3);
        CongratulationsScreen.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        CongratulationsScreen.gameObject.SetActive(false);
        CreditsScreen.gameObject.SetActive(true);
    }
}
