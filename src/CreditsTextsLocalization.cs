/*
 * On enable, activates the credits object that matches LocalizationManager.ChosenLanguage: EN and
 * SPA have their own, and any other value falls back to the PT object.
 */
using UnityEngine;

public class CreditsTextsLocalization : MonoBehaviour
{
    public GameObject CreditsEN;
    public GameObject CreditsPT;
    public GameObject CreditsSPA;

    void OnEnable()
    {
        if (LocalizationManager.ChosenLanguage == "EN")
        {
            CreditsEN.SetActive(true);
        }
        else if (LocalizationManager.ChosenLanguage == "SPA")
        {
            CreditsSPA.SetActive(true);
        }
        else
        {
            CreditsPT.SetActive(true);
        }
    }
}
