/*
 * Every Delay seconds, deactivates each enemy in LevelManager's list whose screen position is more
 * than offset pixels outside the screen, and drops it from the list. With offset 10, that means x
 * below -10 or above the screen width plus 10.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesOutOfBattle : MonoBehaviour
{
    private float _currentDelay;
    public float Delay = 2f;
    public float offset = 10f;

    private void Update()
    {
        _currentDelay += Time.deltaTime;
        
        if(_currentDelay < Delay)
            return;

        _currentDelay = 0;
        // Walks the list backwards so that removing an entry doesn't shift the entries still to be
        // checked.
        for (int i = Singleton<LevelManager>.Instance.Enemies.Count-1; i >= 0; i--)
        {
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(Singleton<LevelManager>.Instance.Enemies[i].transform.position);

            if(screenPosition.x < -offset || screenPosition.x > Screen.width + offset || screenPosition.y < -offset || screenPosition.y > Screen.height + offset)
            {
                Singleton<LevelManager>.Instance.Enemies[i].SetActive(false);
                Singleton<LevelManager>.Instance.Enemies.Remove(Singleton<LevelManager>.Instance.Enemies[i]);
            }
        }
    }
}
