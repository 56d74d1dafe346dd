/*
 * Drives a boss health bar. SetBoss records the boss's health at that moment as the full value,
 * and each frame Update sets the bar's fill to current health divided by that value. Any change in
 * the ratio briefly dims the background image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossHealthBarBehaviour : MonoBehaviour
{
    public BossManager BossManager;

    //the inspector is already set right according to the prefab, don't need to set it here again
    public Image HealthBarImage;
    public Image HealthBarBackgroundImage;

    bool _onLifeChange;
    float _currentLife;
    Coroutine HighLightBackgroundImageCoroutie;

    float _initialLife;

    public void SetBoss(BossManager bossManager)
    {
        BossManager = bossManager;
        _initialLife = BossManager.EntityHealthPoints._HealthPoints;
    }

    void OnEnable()
    {
        HealthBarImage.fillAmount = 1;
    }

    void Update()
    {
        if (BossManager == null)
            return;

        // For example, starting health 200 and current health 150 give a fill of 0.75.
        float healthPoints = BossManager.EntityHealthPoints._HealthPoints / _initialLife;
        // _currentLife starts at 0, so the first frame with a boss set also triggers the flash.
        if (_currentLife != healthPoints)
        {
            HighLightBackgroundImageCoroutie = StartCoroutine(HighLightBackgroundImage());
            _currentLife = healthPoints;
        }

        HealthBarImage.fillAmount = healthPoints;
    }

    IEnumerator HighLightBackgroundImage()
    {
        // Background alpha drops from 0.75 to 0.4 for 0.1 seconds; when changes overlap, the last
        // coroutine to finish restores 0.75.
        HealthBarBackgroundImage.color = new Color(.5f, .5f, .5f, .4f);
        yield return new WaitForSeconds(.1f);
        HealthBarBackgroundImage.color = new Color(.5f, .5f, .5f, .75f);
    }
}
