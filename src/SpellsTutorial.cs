/*
 * Runs the spells tutorial in three practice stages. Each stage opens with a run of texts and ends
 * when an event counter reaches its goal: five simple projectiles, three clone attacks, then three
 * staff changes. Listeners registered in Awake feed the counters, and OnDisable removes them.
 * StopPlayer freezes the player's body between stages, and the next stage makes it non-kinematic
 * again. The Staff object is switched on after the first stage, and the fourth run of texts leads
 * into the fade home.
 */
using System.Collections;
using UnityEngine;

public class SpellsTutorial : TutorialBase
{
    GameObject _textsParent;
    Transform _firstTextsParent;
    Transform _secondTextsParent;
    Transform _thirdTextsParent;
    Transform _forthTextsParent;
    GameObject _staticTextParent01;
    GameObject _staticTextParent02;
    GameObject _staticTextParent03;

    int _simpleProjectilesCount;
    int _clonesCount;
    int _weaponChangesCount;

    public GameObject Staff;

    void Awake()
    {
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        _textsParent = GameObject.Find("SpellsTutorialTexts");
        _firstTextsParent = _textsParent.transform.GetChild(0);
        _secondTextsParent = _textsParent.transform.GetChild(1);
        _thirdTextsParent = _textsParent.transform.GetChild(2);
        _forthTextsParent = _textsParent.transform.GetChild(3);
        // Children 0 to 3 hold the text runs and children 4 to 6 hold the hints for the three
        // stages, so the child order under SpellsTutorialTexts must match.
        _staticTextParent01 = _textsParent.transform.GetChild(4).gameObject;
        _staticTextParent02 = _textsParent.transform.GetChild(5).gameObject;
        _staticTextParent03 = _textsParent.transform.GetChild(6).gameObject;

        // Counters start at zero and are never reset, so events raised during an earlier stage
        // also count toward a later goal; for example, a staff change made in stage one counts
        // toward stage three's three.
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnSimpleProjectile, CountSimpleProjectile);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnCloneAttack, CountClones);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnChangeStaff, CountWeaponChanges);

        Setup();

        StartCoroutine(PresentationCoroutine());
    }

    void OnDisable()
    {
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnSimpleProjectile, CountSimpleProjectile);
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnCloneAttack, CountClones);
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnChangeStaff, CountWeaponChanges);
    }

    void CountSimpleProjectile()
    {
        _simpleProjectilesCount++;
    }

    void CountClones()
    {
        _clonesCount++;
    }

    void CountWeaponChanges()
    {
        _weaponChangesCount++;
    }

    IEnumerator PresentationCoroutine()
    {
        yield return StartCoroutine(ShowTextCoroutine(_firstTextsParent));

        //player can move
        _staticTextParent01.SetActive(true);
        // ShowTextCoroutine leaves input enabled, so the player can move and shoot while this
        // stage waits.
        while (_simpleProjectilesCount < 5)
        {
            yield return null;
        }
        //player can not move
        StopPlayer();
        _staticTextParent01.SetActive(false);
        Staff.SetActive(true);
        yield return StartCoroutine(ShowTextCoroutine(_secondTextsParent));
        

        //player can move
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = false;
        _staticTextParent02.SetActive(true);
        while (_clonesCount < 3)
        {
            yield return null;
        }
        StopPlayer();
        _staticTextParent02.SetActive(false);
        yield return StartCoroutine(ShowTextCoroutine(_thirdTextsParent));

        //player can move
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = false;
        _staticTextParent03.SetActive(true);
        // Same pattern as the earlier stages: the hint stays up until the counter reaches its
        // goal, checked once per frame.
        while (_weaponChangesCount < 3)
        {
            yield return null;
        }
        //player can not move
        StopPlayer();
        _staticTextParent03.SetActive(false);
        yield return StartCoroutine(ShowTextCoroutine(_forthTextsParent));

        StartCoroutine(FadeAndBackToHome());
    }


}
