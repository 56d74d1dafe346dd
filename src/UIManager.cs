/*
 * Drives the in-game HUD: health and mana bars, dash icons, the damage blood overlay, fade screens
 * and end-of-game panels. Awake points the canvas at the "UICamera" and subscribes to
 * EventsManager events, so player damage, game start, mayhem start and game over update the UI
 * without direct calls. Gameplay code calls the other public methods directly. Fades and the blood
 * flash run as coroutines that rewrite an image's alpha every frame.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
  public Image _hp;
  public Image GameplayHP;
  public Image GameplayMana;
  public TextMeshProUGUI HPText;
  public Image _mana;
  public Image _mana2;
  public Image Blood;
  public float BloodVelocity;
  public GameObject[] DashIcon;
  public GameObject[] DashIconGameplayCanvas;
  public BossHealthBarBehaviour BossHeathbar;
  public GameObject LoadingText;
  public GameObject BattleIcon;
  public Image WhiteFade;
  public float WhiteFadeSpeed;
  public Image BlackFade;
  public float BlackFadeSpeed;
  public GameObject MayhemIndicator;
  public GameObject GameplayUI;
  public GameObject WinGameUI;
  public GameObject LoseGameUI;
  public FloatingPointsBehaviour PointsIndicator;
  /// <summary>
  /// Shared by every running blood coroutine; each new damage event resets it to 0 while earlier
  /// coroutines keep stepping the same value.
  /// </summary>
  private float _bloodAlpha;

  private void Awake()
  {
    var canvas = GetComponent<Canvas>();
    canvas.worldCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnPlayerDamage, BloodGUI);
    Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnGameOver);
    Singleton<EventsManager>.Instance.StartListening(EventsTypes.InitMayhem, OnInitMayhem);
    Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    // Health starts full and both mana bars start empty until ChangeHp and ChangeMana report real
    // values.
    _hp.fillAmount = 1;
    _mana.fillAmount = 0;
    _mana2.fillAmount = 0;
  }

  private void BloodGUI()
  {
    StartCoroutine(BloodGUICoroutine());
  }

  public void SetLoadingText(bool value)
  {
    LoadingText.SetActive(value);
  }

  void OnGameBegin()
  {
    GameplayUI.SetActive(true);
  }

  void OnGameOver()
  {
    StartCoroutine(FadeAndRestartGame());
    MayhemIndicator.SetActive(false);
    GameplayUI.SetActive(false);
  }

  void OnInitMayhem()
  {
    MayhemIndicator.SetActive(true);
  }

  public void IncrementPoits(int total, int pointsAmount)
  {
    PointsIndicator.SetFloatText(total,  pointsAmount);
  }

  IEnumerator FadeAndRestartGame()
  {
    // Making the overlay the last sibling draws it above every other child of its parent.
    BlackFade.transform.SetAsLastSibling();

    float alpha = BlackFade.color.a;
    while (alpha < 1.0f)
    {
      // The factor 10 makes this fade ten times faster than WhiteFade for the same speed: at 60
      // fps a BlackFadeSpeed of 0.5 adds about 0.083 per frame, so the screen is opaque after 12
      // frames.
      alpha += (Time.deltaTime * BlackFadeSpeed) * 10.0f;
      BlackFade.color = new Color(0, 0, 0, alpha);
      yield return null;
    }
    
    // Pooled objects are collected only once the screen is fully black.
    Singleton<ObjectPool>.Instance.CollectAllPoolObjects();

    if(Singleton<TimeAttack.GameplayManager>.Instance.Won == true)
    {
      WinGameUI.SetActive(true);
      WinGameUI.transform.SetAsLastSibling();
      LoseGameUI.SetActive(false);
    }
    else
    {
      LoseGameUI.SetActive(true);
      LoseGameUI.transform.SetAsLastSibling();
      WinGameUI.SetActive(false);
    }

    // The sequence stays on the result panel until any key or mouse button is held.
    while (Input.anyKey == false)
    {

      yield return null;
    }
    LoseGameUI.SetActive(false);
    WinGameUI.SetActive(false);

    Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ActiveInitialScreen);

    // The fade-in starts from whatever alpha the fade-out left, which is 1 or slightly above.
    alpha = BlackFade.color.a;
    while (alpha > 0)
    {
      alpha -= (Time.deltaTime * BlackFadeSpeed) * 10.0f;
      BlackFade.color = new Color(0, 0, 0, alpha);
      yield return null;
    }
  }

  IEnumerator BloodGUICoroutine()
  {
    _bloodAlpha = 0;
    while (_bloodAlpha < 0.4f)
    {
      // WaitForSeconds(0) resumes on a later frame, so each step adds one frame's deltaTime times
      // BloodVelocity; the overlay rises to 0.4 alpha, then falls to 0 or just below.
      yield return new WaitForSeconds(0);
      _bloodAlpha += Time.deltaTime * BloodVelocity;
      Blood.color = new Color(1, 1, 1, _bloodAlpha);
    }

    while (_bloodAlpha > 0)
    {
      yield return new WaitForSeconds(0);
      _bloodAlpha -= Time.deltaTime * BloodVelocity;
      Blood.color = new Color(1, 1, 1, _bloodAlpha);
    }
  }

  public void WhiteFadeOnDelayed(float delay)
  {
    StartCoroutine(WhiteFadeOnDelayedCoroutine(delay));
  }

  IEnumerator WhiteFadeOnDelayedCoroutine(float delay)
  {
    // The white overlay is left opaque at the end; nothing in this coroutine clears it again.
    yield return new WaitForSeconds(delay);

    float alpha = 0;
    while (alpha < 1.0f)
    {
      alpha += Time.deltaTime * WhiteFadeSpeed;
      WhiteFade.color = new Color(1, 1, 1, alpha);
      yield return null;
    }
  }

  public void ChangeHp(int hp, int maximumHP = 30)
  {
    // With the default maximum of 30, an hp of 15 gives a fill of 0.5 and the text "15"; a
    // negative hp sets both fills and the text to 0.
    _hp.fillAmount = (float)hp / maximumHP;
    GameplayHP.fillAmount = (float) hp / maximumHP;
    if (hp < 0)
    {
      _hp.fillAmount = 0;
      GameplayHP.fillAmount = 0;
      HPText.text = "0";
    }
    else
    {
      HPText.text = hp.ToString();
    }
  }

  public void ChangeMana(float mana, int manaType)
  {
    // Mana arrives on a 0–100 scale, so 50 becomes a fill of 0.5. Type 1 feeds _mana and any other
    // value feeds _mana2; the shared gameplay bar follows only the type that
    // PlayerMana.ActiveManaID marks as active.
    if (manaType == 1)
    {
      _mana.fillAmount = mana * 0.01f;
      if(Singleton<PlayerMana>.Instance.ActiveManaID == 1)
      {
        GameplayMana.fillAmount = _mana.fillAmount;
      }
    }
    else
    {
      _mana2.fillAmount = mana * 0.01f;
      if(Singleton<PlayerMana>.Instance.ActiveManaID != 1)
      {
        GameplayMana.fillAmount = _mana2.fillAmount;
      }
    }
  }

  public void OnOutOfMana(int manaType)
  {
    if (manaType == 1)
    {
      // Expects an ObjectShake on the bar's parent; the gameplay bar's parent shakes as well,
      // whatever the type.
      _mana.transform.parent.GetComponent<ObjectShake>().OnHit();
    }
    else
    {
      _mana2.transform.parent.GetComponent<ObjectShake>().OnHit();
    }

    GameplayMana.transform.parent.GetComponent<ObjectShake>().OnHit();
  }

  public void SetBossHealthBar(BossManager bossManager)
  {
    BossHeathbar.transform.gameObject.SetActive(true);
    // Both the bar and its container are activated, so the bar appears even if its parent was
    // hidden.
    BossHeathbar.transform.parent.gameObject.SetActive(true);
    BossHeathbar.SetBoss(bossManager);
  }

  public void ActivateDashIcon()
  {
    // Icons fill from the front: one call turns on the first inactive icon in each array, and does
    // nothing if all are already on.
    foreach (var o in DashIcon)
    {
      if (o.activeSelf == false)
      {
        o.SetActive(true);
        break;
      }
    }

    foreach (var o in DashIconGameplayCanvas)
    {
      if (o.activeSelf == false)
      {
        o.SetActive(true);
        break;
      }
    }
  }

  public void ActivateAllDashIcons()
  {
    foreach (var o in DashIcon)
    {
      o.SetActive(true);
    }

    foreach (var o in DashIconGameplayCanvas)
    {
      o.SetActive(true);
    }
  }

  public void DeactivateDashIcon()
  {
    // Icons empty from the back: the last active one is switched off. If none is active, element 0
    // is switched off again, so both arrays must be non-empty.
    GameObject targetIcon = DashIcon[0];
    foreach (var o in DashIcon)
    {
      if (o.activeSelf == true)
      {
        targetIcon = o;
      }
    }
    targetIcon.SetActive(false);

    targetIcon = DashIconGameplayCanvas[0];
    foreach (var o in DashIconGameplayCanvas)
    {
      if (o.activeSelf == true)
      {
        targetIcon = o;
      }
    }
    targetIcon.SetActive(false);
  }

  public void SetBattleIcon(bool value)
  {
    BattleIcon.SetActive(value);
  }
}
