/*
 * Keeps the tutorial home. On load it puts the player at the home spot with input off. Each
 * tutorial button fades to black, spawns its tutorial prefab at the prefab's own position, and
 * fades back in. Tutorials call BringPlayerToHome when they finish, which restores the home UI,
 * the player's position and the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : Singleton<TutorialManager>
{
    public GameObject TutorialHomeContainer;
    public Transform HomePlayerPosition;
    public GameObject GeneralPanel;
    public GameObject SpawnerTutorialPrefab;
    public GameObject DashTutorialPrefab;
    public GameObject SpellsTutorialPrefab;
    Transform _playerTransform;
    Image _fadeScreen;

    protected override void Awake()
    {
        base.Awake();

        // The player is found by tag, so exactly one object tagged Player is expected in the
        // scene.
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        _playerTransform.position = HomePlayerPosition.position;
        Singleton<InputHandler>.Instance.enabled = false;
        _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
        Camera.main.GetComponent<CameraBahaviour>().ForceCameraCentralization(_playerTransform.position);
    }

    void Start()
    {
        Singleton<InputHandler>.Instance.enabled = false;

        //show home
        TutorialHomeContainer.SetActive(true);
    }

    public void SpawnerTutorialButton()
    {
        StartCoroutine(FadeAndLoadTutorial(SpawnerTutorialPrefab));
    }

    public void DashTutorialButton()
    {
        StartCoroutine(FadeAndLoadTutorial(DashTutorialPrefab));
    }
    
    public void SpellsTutorialButton()
    {
        StartCoroutine(FadeAndLoadTutorial(SpellsTutorialPrefab));
    }

    public void BringPlayerToHome()
    {
        TutorialHomeContainer.SetActive(true);
        GeneralPanel.SetActive(true);
        Singleton<InputHandler>.Instance.enabled = false;
        _playerTransform.position = HomePlayerPosition.position;
        Camera.main.GetComponent<CameraBahaviour>().ForceCameraCentralization(_playerTransform.position);
        ChangeCursor.ToggleCursor(true);
    }

    IEnumerator FadeAndLoadTutorial(GameObject targetTutorial)
    {
        GeneralPanel.SetActive(false);
        TutorialHomeContainer.SetActive(false);
        // The fade continues from the current alpha at one unit per second, so it takes about one
        // second from clear to black.
        float alpha = _fadeScreen.color.a;
        while (alpha < 1)
        {
            alpha += Time.deltaTime;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
        // The prefab is spawned while the screen is fully black; its Awake runs during Instantiate
        // and places the player and camera before the fade back.
        Instantiate(targetTutorial, targetTutorial.transform.position, Quaternion.identity);
        while (alpha > 0)
        {
            alpha -= Time.deltaTime;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
    }

}
